/*
 * Drives clock in and clock out through their request pages against the test server. Each test
 * then checks the operator record on the server, the saved LocationServiceRunning preference and
 * the location reports. A separate test checks that a running flag already saved at start leads to
 * a StartServiceMessage.
 */
using CalvaVan.Classes;
using CommunityToolkit.Mvvm.Messaging;
using Phone;
using Xunit;

namespace CalvaVan.Tests;

public class ClockTests : AppTest
{
    [Fact]
    public void ClockInSendsTheLocation_StartsTheServiceThatReportsItEveryMinute()
    {
        // The position has a third part. The alert and the stored Location show only the first
        // two, while the reported Data carries the third with four decimals.
        PhoneGeolocation.Position = "39.8561,-104.6737,12.5";
        OpenFromMenu("OP101", "Clock In");
        WaitForPage("Request Clock In");
        Phone.Tap("Request Clock In");
        WaitForAlert("Clock In: Clock in request received for Dana Frost at 39.8561,-104.6737.");
        WaitFor(() => Phone.CurrentPage is MainPage, "MainPage");
        Assert.True((bool)Operator("OP101")["ClockedIn"]);
        Assert.Equal("39.8561,-104.6737", (string)Operator("OP101")["Location"]);
        Assert.True((bool)PhonePreferences.Store["LocationServiceRunning"]);

        Phone.Tap("Reload");
        WaitFor(() => Shown("ClockOutButton"), "Clock Out");

        // The wait is 75 seconds because reports come about once a minute, and Locations stays
        // null on the server until the first one arrives.
        WaitFor(() => Server.Data["Locations"] != null, "a location sent", 75);
        Assert.Equal("OP101", (string)Server.Data["Locations"][0]["OperatorID"]);
        Assert.StartsWith("39.8561~-104.6737~12.5000~", (string)Server.Data["Locations"][0]["Data"]);
    }

    [Fact]
    public void AStartWhileTheServiceWasOnRunsItAgain()
    {
        object recipient = new object();
        bool started = false;
        WeakReferenceMessenger.Default.Register<StartServiceMessage>(recipient, (r, m) => started = true);
        PhonePreferences.Store["LocationServiceRunning"] = true;
        Start("OP101");
        // Unregistering right after Start means the flag can only be set during Start, before it
        // returns.
        WeakReferenceMessenger.Default.UnregisterAll(recipient);
        Assert.True(started);
    }

    [Fact]
    public void ClockOutSendsTheLocationAndStopsTheService()
    {
        Operator("OP101")["ClockedIn"] = true;
        PhonePreferences.Store["LocationServiceRunning"] = true;
        OpenFromMenu("OP101", "Clock Out");
        WaitForPage("Request Clock Out");
        Phone.Tap("Request Clock Out");
        WaitForAlert("Clock Out: Clock out request received for Dana Frost at 39.8561,-104.6737.");
        WaitFor(() => Phone.CurrentPage is MainPage, "MainPage");
        Assert.False((bool)Operator("OP101")["ClockedIn"]);
        Assert.False((bool)PhonePreferences.Store["LocationServiceRunning"]);
    }
}
