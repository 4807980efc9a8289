// Part of the phone stand-in: handlers with no platform view behind them, so that the window and
// pages count as shown (alerts and prompts need that) and navigation completes.
using Microsoft.Maui.Handlers;

namespace Phone;

public class WindowStandIn : ElementHandler<IWindow, object>
{
    public WindowStandIn() : base(ElementHandler.ElementMapper) { }

    protected override object CreatePlatformElement() => new object();
}

public class PageStandIn : ViewHandler<IView, object>
{
    public PageStandIn() : base(ViewHandler.ViewMapper) { }

    protected override object CreatePlatformView() => new object();
}

/// <summary>Finishes each navigation request at once, as a phone does once the page is on screen.</summary>
public class NavigationStandIn : ViewHandler<IStackNavigationView, object>
{
    private static readonly CommandMapper<IStackNavigationView, NavigationStandIn> Commands = new(ViewCommandMapper)
    {
        [nameof(IStackNavigation.RequestNavigation)] = (handler, view, request) =>
            view.NavigationFinished(((NavigationRequest)request).NavigationStack),
    };

    public NavigationStandIn() : base(ViewMapper, Commands) { }

    protected override object CreatePlatformView() => new object();
}
