// Part of the phone stand-in: starts the app the way a phone does (MauiProgram.CreateMauiApp, the
// IApplication from its services, CreateWindow), gives the window and each page a stand-in
// handler, answers alerts and prompts, and reads and works the page on screen. Tests use it too.
using System.Text;
using CalvaVan.Classes;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;

namespace Phone;

public class Phone : IDisposable
{
    private static bool installed;

    public Application App { get; private set; }
    public Window Window { get; private set; }

    /// <summary>Each alert shown, as "Title: Message".</summary>
    public List<string> Alerts { get; } = new List<string>();

    /// <summary>Answers for prompts to come; a prompt with none waits for AnswerPrompt.</summary>
    public Queue<string> Answers { get; } = new Queue<string>();

    private TaskCompletionSource<string> pendingPrompt;
    private MauiContext context;

    public static Phone Start()
    {
        Phone phone = new Phone();
        UiThread.Main.Invoke(phone.Launch);
        return phone;
    }

    private void Launch()
    {
        if (!installed)
        {
            Essentials.Install();
            installed = true;
        }
        MauiApp mauiApp = CalvaVan.MauiProgram.CreateMauiApp();
        context = new MauiContext(new PhoneServices(mauiApp.Services, this));
        App = (Application)mauiApp.Services.GetRequiredService<IApplication>();
        Window = (Window)((IApplication)App).CreateWindow(new ActivationState(context));
        Window.DescendantAdded += (s, e) => Attach(e.Element);
        Attach(Window);
        Attach(Window.Page);
        foreach (Page page in Navigation.NavigationStack)
        {
            Attach(page);
        }
    }

    private void Attach(Element element)
    {
        if (element.Handler != null)
        {
            return;
        }
        IElementHandler handler = element switch
        {
            Microsoft.Maui.Controls.Window => new WindowStandIn(),
            NavigationPage => new NavigationStandIn(),
            Page => new PageStandIn(),
            _ => null,
        };
        if (handler != null)
        {
            handler.SetMauiContext(context);
            element.Handler = handler;
        }
    }

    public INavigation Navigation => ((NavigationPage)Window.Page).Navigation;

    public Page CurrentPage => UiThread.Main.Invoke(() => OnScreen);

    /// <summary>The page on screen; read it on the UI thread.</summary>
    private Page OnScreen => ((NavigationPage)Window.Page).CurrentPage;

    private Task<bool> ShowAlert(Page page, AlertArguments alert)
    {
        string text = alert.Title + ": " + alert.Message;
        lock (Alerts) Alerts.Add(text);
        Console.WriteLine($"ALERT {text} [{alert.Cancel}]");
        // The app's alerts have one button, so the answer is that button.
        return Task.FromResult(false);
    }

    private Task<string> ShowPrompt(Page page, PromptArguments prompt)
    {
        Console.WriteLine($"PROMPT {prompt.Title}: {prompt.Message} (type the answer)");
        lock (Answers)
        {
            if (Answers.Count > 0)
            {
                return Task.FromResult(Answers.Dequeue());
            }
            pendingPrompt = new TaskCompletionSource<string>();
            return pendingPrompt.Task;
        }
    }

    /// <summary>Answers a waiting prompt with the line; false when none is waiting.</summary>
    public bool AnswerPrompt(string line)
    {
        TaskCompletionSource<string> prompt;
        lock (Answers)
        {
            prompt = pendingPrompt;
            pendingPrompt = null;
        }
        prompt?.SetResult(line);
        return prompt != null;
    }

    /// <summary>An element of the current page by x:Name, button text, entry placeholder or radio button content.</summary>
    public T Find<T>(string target) where T : Element => UiThread.Main.Invoke(() =>
    {
        Page page = OnScreen;
        if (page.FindByName(target) is T named)
        {
            return named;
        }
        return Visible(page).OfType<T>().FirstOrDefault(e => e switch
        {
            Button b => b.Text?.Trim() == target || b.AutomationId == target,
            Entry en => en.Placeholder == target,
            RadioButton r => r.Content?.ToString() == target,
            _ => false,
        }) ?? throw new ArgumentException($"no {typeof(T).Name.ToLower()} \"{target}\" on this page");
    });

    public void Tap(string target)
    {
        Button button = Find<Button>(target);
        UiThread.Main.Invoke(() => ((IButton)button).Clicked());
    }

    public void Type(string entry, string text)
    {
        Entry found = Find<Entry>(entry);
        UiThread.Main.Invoke(() => found.Text = text);
    }

    public void Check(string radio)
    {
        RadioButton found = Find<RadioButton>(radio);
        UiThread.Main.Invoke(() => found.IsChecked = true);
    }

    public void Back() => UiThread.Main.Invoke(() => { _ = Navigation.PopAsync(); });

    public void Resume() => UiThread.Main.Invoke(() => ((IWindow)Window).Resumed());

    /// <summary>The visible elements of an element's tree, in order.</summary>
    private static IEnumerable<Element> Visible(Element element)
    {
        if (element is VisualElement v && !v.IsVisible)
        {
            yield break;
        }
        yield return element;
        if (element is Button or Label or Entry or RadioButton)
        {
            yield break;
        }
        foreach (Element child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
        {
            foreach (Element e in Visible(child))
            {
                yield return e;
            }
        }
    }

    /// <summary>The current page as text: title, labels, entries, buttons and radio buttons.</summary>
    public string Screen() => UiThread.Main.Invoke(() =>
    {
        Page page = OnScreen;
        StringBuilder text = new StringBuilder($"== {page.Title} ({page.GetType().Name}) ==\n");
        foreach (Element e in Visible(page))
        {
            string line = e switch
            {
                Label l when !string.IsNullOrEmpty(l.Text) => l.Text,
                Entry en => $"[entry {en.Placeholder}] {en.Text}",
                Button b => $"[{b.Text?.Trim()}]" + (b.AutomationId != null ? " #" + b.AutomationId : ""),
                RadioButton r => $"({(r.IsChecked ? "x" : " ")}) {r.Content}",
                ActivityIndicator a when a.IsRunning => "(working...)",
                _ => null,
            };
            if (line != null)
            {
                text.AppendLine("  " + line);
            }
        }
        return text.ToString();
    });

    /// <summary>Waits until the screen and the alerts have not changed for a second (ten at most).</summary>
    public void Settle()
    {
        string last = "";
        int same = 0;
        for (int i = 0; i < 40 && same < 4; i++)
        {
            Thread.Sleep(250);
            string now = Screen() + Alerts.Count;
            same = now == last ? same + 1 : 0;
            last = now;
        }
    }

    /// <summary>Waits until the condition, read on the UI thread, holds; false after the timeout.</summary>
    public bool WaitFor(Func<bool> condition, int seconds = 10)
    {
        for (int i = 0; i < seconds * 20; i++)
        {
            if (UiThread.Main.Invoke(condition))
            {
                return true;
            }
            Thread.Sleep(50);
        }
        return false;
    }

    /// <summary>Turns the app off: its location service is stopped and its registrations dropped.</summary>
    public void Dispose()
    {
        UiThread.Main.Invoke(() =>
        {
            WeakReferenceMessenger.Default.Send(new StopServiceMessage());
            WeakReferenceMessenger.Default.UnregisterAll(App);
        });
    }

    /// <summary>The app's services, plus the two keyed delegates that alerts and prompts ask for.</summary>
    private class PhoneServices : IKeyedServiceProvider
    {
        private readonly IServiceProvider services;
        private readonly Phone phone;

        public PhoneServices(IServiceProvider services, Phone phone)
        {
            this.services = services;
            this.phone = phone;
        }

        public object GetService(Type serviceType) => services.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
        {
            "Microsoft.Maui.Controls.DisplayAlert" => new Func<Page, AlertArguments, Task<bool>>(phone.ShowAlert),
            "Microsoft.Maui.Controls.DisplayPrompt" => new Func<Page, PromptArguments, Task<string>>(phone.ShowPrompt),
            _ => (services as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
        };

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException("no service " + serviceType);
    }
}
