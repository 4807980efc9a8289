/*
 * Checks the Equipment Status, My Info and Pay Rates pages against the test server. Tests edit the
 * operator's server record first and then open the page from the main menu. They wait for the
 * labels to fill and then read their text, color, visibility or image source; Text reads a label's
 * text by its name.
 */
using System.Text.Json.Nodes;
using Phone;
using Xunit;

namespace CalvaVan.Tests;

public class InfoPagesTests : AppTest
{
    private string Text(string label) => Named<Label>(label).Text;

    [Fact]
    public void EquipmentStatusShowsTheAssignedEquipmentAndCrew()
    {
        OpenFromMenu("OP101", "Equipment Status");
        // Waiting for both the crew code and the hidden activity indicator makes sure loading has
        // finished before the labels below are read.
        WaitFor(() => Text("CodeLabel") == "4471" && !Shown("ActInd"), "crew");
        Assert.Equal("Currently Clocked Out ❌", Text("ClockInStatusLabel"));
        Assert.Equal("Oshkosh HT Broom BR-204", Text("PreferredEquipmentLabel"));
        Assert.Equal("Crew 4 - Runway 16R", Text("CrewLabel"));
        Assert.Equal("Rita Gomez", Text("ForemanLabel"));
        Assert.Equal("Bus 12 from Lot E", Text("BusLabel"));
        Assert.True(Shown("HeartButton"));
        Assert.NotNull(Named<Image>("EquipmentPicture").Source);
    }

    [Fact]
    public void EquipmentStatusWithoutEquipmentShowsTheRedState()
    {
        // With Equipment and Crew null on the server, each label falls back to its red "No …
        // Assigned" text and the heart button is hidden.
        Operator("OP101")["Equipment"] = null;
        Operator("OP101")["Crew"] = null;
        OpenFromMenu("OP101", "Equipment Status");
        WaitFor(() => Text("PreferredEquipmentLabel") == "No Equipment Assigned" && Text("ForemanLabel") == "No Foreman Assigned", "red state");
        Assert.Equal(Color.FromArgb("#A30000"), Named<Label>("PreferredEquipmentLabel").TextColor);
        Assert.Equal("No Crew Assigned", Text("CrewLabel"));
        Assert.Equal("No Bus Assigned", Text("BusLabel"));
        Assert.False(Shown("HeartButton"));
    }

    [Fact]
    public void EquipmentStatusWithAFailedRequestShowsNoStatusAndKeepsRunning()
    {
        ClosePool();
        Start("OP101");
        WaitFor(() => Shown("OriginalStackLayout") && Shown("ClockInButton"), "main menu");
        // The network goes down only after the main menu has loaded, so only the Equipment Status
        // request fails, and the page must still open.
        SetNetwork(false);
        Phone.Tap("Equipment Status");
        WaitFor(() => Phone.CurrentPage is PreferredEquipmentPage && !Shown("ActInd"), "the page");
        // Settling first lets any late update land before the null check.
        Phone.Settle();
        Assert.Null(Text("ClockInStatusLabel"));
        Phone.Dispose();

        // ClockedIn is null and Crew is a bare string instead of an object. Equipment still shows,
        // but the clock-in status and crew labels stay null.
        SetNetwork(true);
        Operator("OP101")["ClockedIn"] = null;
        Operator("OP101")["Crew"] = "Crew 4 - Runway 16R";
        OpenFromMenu("OP101", "Equipment Status");
        WaitFor(() => Text("PreferredEquipmentLabel") == "Oshkosh HT Broom BR-204", "equipment");
        Phone.Settle();
        Assert.Null(Text("ClockInStatusLabel"));
        Assert.Null(Text("CrewLabel"));
    }

    [Fact]
    public void HeartSendsTheLikeAndTheServerKeepsIt()
    {
        OpenFromMenu("OP101", "Equipment Status");
        WaitFor(() => Shown("HeartButton"), "heart");
        Phone.Tap("HeartButton");
        // The like is checked on the server record, not just on the button, and the second tap
        // must set LikedMachine back to false.
        WaitFor(() => (bool)Operator("OP101")["Equipment"]["LikedMachine"], "liked on the server");
        Assert.Equal("❤️", Named<Button>("HeartButton").Text);
        Phone.Tap("HeartButton");
        WaitFor(() => !(bool)Operator("OP101")["Equipment"]["LikedMachine"], "unliked on the server");
    }

    [Fact]
    public void CallForemanDialsTheForeman_OrAlertsWhenThereIsNone()
    {
        OpenFromMenu("OP101", "Equipment Status");
        WaitFor(() => Text("ForemanLabel") == "Rita Gomez", "foreman");
        PhoneDialerStandIn.Dialed.Clear();
        // This taps by button text. With a foreman phone set, the tap dials that number and the
        // app returns to MainPage.
        Phone.Tap("📞");
        WaitFor(() => PhoneDialerStandIn.Dialed.Contains("+13035550106"), "the call");
        Assert.IsType<MainPage>(Phone.CurrentPage);
        Phone.Dispose();

        // With an empty ForemanPhone, the same tap alerts instead and the app stays on the page.
        Operator("OP101")["Crew"]["ForemanPhone"] = "";
        OpenFromMenu("OP101", "Equipment Status");
        WaitFor(() => Text("CodeLabel") == "4471", "crew");
        Phone.Tap("📞");
        WaitForAlert("No Foreman Assigned");
        Assert.IsType<PreferredEquipmentPage>(Phone.CurrentPage);
    }

    [Fact]
    public void MyInfoShowsTheProfileAndOpensPayRatesWithElevenLevels()
    {
        OpenFromMenu("OP101", "My Info");
        WaitFor(() => Text("NameLabel") == "Dana Frost", "profile");
        Assert.Equal("04/12/1988", Text("BirthdateLabel"));
        Assert.Equal("DEN-0101", Text("AirportIDLabel"));
        Assert.Equal("Yes", Text("HaveCDLLabel"));
        Assert.Equal("dana@crew.example", Text("EmailLabel"));
        Phone.Tap("Pay Rates");
        WaitForPage("Pay Rates");
        // Waiting for the eleventh level label means the table has filled before the header, the
        // first level and the base rate are read.
        WaitFor(() => Text("Lvl11Label") == "Level 11 (10+ seasons)", "level 11");
        Assert.Equal("Holiday Surge", Text("Header4"));
        Assert.Equal("Level 1 (0+ seasons)", Text("Lvl1Label"));
        Assert.Equal("38.50", Text("BaseRate11"));
        Assert.True(Shown("PayRatesGrid"));
    }

    [Fact]
    public void PayRatesWithOnlyTheHeaderSayNotAvailable()
    {
        // A PayRates list holding only its header line, with fields split on '~', gives no rate
        // rows. The grid hides and the disclaimer shows, but the headers still fill.
        Server.Data["PayRates"] = new JsonArray("Level~Base~Surge~Holiday Surge");
        OpenFromMenu("OP101", "My Info");
        Phone.Tap("Pay Rates");
        WaitFor(() => Phone.CurrentPage is PayRatesPage && !Shown("PayRatesGrid"), "grid hidden");
        Assert.Equal("*Rates not available at the moment please check back soon!", Text("DislamerLabel"));
        Assert.Equal("Level", Text("Header1"));
    }
}
