using System.Net;
using System.Text.Json.Nodes;
using AppDataServer;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalvaVan.Tests;

/// <summary>
/// Each test gets a fresh server stand-in seeded from data.json, the app pointed at it, and a phone
/// with empty preferences; Start launches the app as the phone does. Servers are left running, so
/// that requests still in flight from an app that a test left get their answers.
/// </summary>
public abstract class AppTest : IDisposable
{
    protected readonly Server Server = new Server(AppContext.BaseDirectory);
    protected Phone.Phone Phone;

    protected AppTest()
    {
        Server.Start(0);
        UiThread.Errors.Clear();
        SetNetwork(true);
        PhonePreferences.Store.Clear();
        PhoneAppInfo.AppVersion = "1.0";
        PhoneGeolocation.Position = "39.8561,-104.6737";
    }

    /// <summary>The app's requests reach the server, or (down) a port where nothing listens.</summary>
    protected void SetNetwork(bool up) => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + (up ? Server.Port : 1));

    /// <summary>Starts the app logged in (saved) as the operator, or logged out with null.</summary>
    protected Phone.Phone Start(string operatorID = null)
    {
        if (operatorID != null)
        {
            PhonePreferences.Store["OperatorUnique"] = operatorID;
            PhonePreferences.Store["UserPhone"] = (string)Server.Data["Operators"].AsArray().First(o => (string)o["OperatorID"] == operatorID)["PrimaryPhone"];
            PhonePreferences.Store["IsUserLoggedIn"] = true;
        }
        Phone = global::Phone.Phone.Start();
        return Phone;
    }

    protected void WaitFor(Func<bool> condition, string what, int seconds = 10) => Assert.True(Phone.WaitFor(condition, seconds), "waited for " + what + "\n" + Phone.Screen());

    protected void WaitForPage(string title) => WaitFor(() => Phone.CurrentPage.Title == title, "page " + title);

    protected void WaitForAlert(string text) => WaitFor(() => Phone.Alerts.Any(a => a.Contains(text)), "alert " + text);

    protected JsonNode Operator(string id) => Server.Data["Operators"].AsArray().First(o => (string)o["OperatorID"] == id);

    /// <summary>No open shift: CheckUserIDSchStatus answers None and MainPage stays on its menu.</summary>
    protected void ClosePool()
    {
        foreach (JsonNode shift in Server.Data["Shifts"].AsArray().Where(s => (string)s["Status"] == "Open"))
        {
            shift["Status"] = "Closed";
        }
    }

    /// <summary>Starts the app as the operator with no open shift and taps a main menu button.</summary>
    protected void OpenFromMenu(string operatorID, string button)
    {
        ClosePool();
        Start(operatorID);
        WaitFor(() => Shown("OriginalStackLayout") && (Shown("ClockInButton") || Shown("ClockOutButton")), "main menu");
        Phone.Tap(button);
        WaitFor(() => Phone.CurrentPage is not MainPage, button);
    }

    protected bool Shown(string name) => Named<VisualElement>(name).IsVisible;

    protected T Named<T>(string name) where T : Element => Phone.Find<T>(name);

    public void Dispose()
    {
        Phone?.Dispose();
        Assert.Empty(UiThread.Errors);
    }
}
