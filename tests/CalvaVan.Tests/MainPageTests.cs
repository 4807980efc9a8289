/*
 * Exercises MainPage as the app starts: the clock button, routing by the server's version check
 * and the badge renewal alert. It also covers the scheduling flow for a pending shift pool
 * (accept, deny with a reason, waiting, and can't-make-it feedback), the foreman password prompt
 * and the main menu buttons. Tests change operator or shift records on the server before Start and
 * read them back afterwards. ReachAFoundShift follows the shared path to a found shift.
 */
using System.Text.Json.Nodes;
using Phone;
using Xunit;

namespace CalvaVan.Tests;

public class MainPageTests : AppTest
{
    /// <summary>
    /// First throws when no shift has that Id, which fails the test.
    /// </summary>
    private JsonNode Shift(int id) => Server.Data["Shifts"].AsArray().First(s => (int)s["Id"] == id);

    /// <summary>Dana Frost with the pool pending: Yes, the shift length, and a shift found.</summary>
    private void ReachAFoundShift(string lengthButton)
    {
        Start("OP101");
        WaitFor(() => Shown("SchedulingStartStackLayout"), "scheduling start");
        Phone.Tap("Yes");
        Phone.Tap(lengthButton);
        WaitFor(() => Shown("SchedulingFoundStackLayout"), "found");
    }

    [Fact]
    public void ClockButtonFollowsIsClockedIn()
    {
        Start("OP101");
        // The phone is disposed before the record changes, so the second start loads ClockedIn
        // again from the server.
        WaitFor(() => Shown("ClockInButton") && !Shown("ClockOutButton"), "Clock In");
        Phone.Dispose();

        Operator("OP101")["ClockedIn"] = true;
        Start("OP101");
        WaitFor(() => Shown("ClockOutButton") && !Shown("ClockInButton"), "Clock Out");
    }

    [Theory]
    [InlineData("OP101", "0.9", typeof(UpdateVersionPage), "Version Out of Date", null, 1)]
    [InlineData("OP102", "1.0", typeof(EquipmentMatrix), "Equipment Matrix", "Update Equipment Matrix", 2)]
    [InlineData("OP103", "1.0", typeof(UpdateDriverPhotoIDPage), "Update Profile Picture", "Update Profile Picture", 2)]
    [InlineData("OP104", "1.0", typeof(W2or1099Page), "W2 or 1099", null, 2)]
    [InlineData("OP105", "1.0", typeof(LoginPage), "Login Page", null, 1)]
    public void VersionCheckRoutesByTheServersAnswer(string operatorID, string version, Type page, string title, string alert, int stackDepth)
    {
        PhoneAppInfo.AppVersion = version;
        Start(operatorID);
        WaitFor(() => Phone.CurrentPage.GetType() == page, page.Name);
        Assert.Equal(title, Phone.CurrentPage.Title);
        Assert.Equal(stackDepth, Phone.Navigation.NavigationStack.Count);
        if (alert != null)
        {
            // Alerts are kept as "title: message", so the prefix with its colon matches the
            // alert's title.
            Assert.Contains(Phone.Alerts, a => a.StartsWith(alert + ":"));
        }
        // Routing to LoginPage must also log out: the saved flag turns false and the phone and
        // operator keys leave the preferences.
        if (page == typeof(LoginPage))
        {
            Assert.False(App.IsUserLoggedInSave);
            Assert.False(PhonePreferences.Store.ContainsKey("UserPhone"));
            Assert.False(PhonePreferences.Store.ContainsKey("OperatorUnique"));
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void VersionCheckThatFailsAlertsAndStaysOnTheMainPage(bool networkUp)
    {
        // A null Experience makes the check fail on the server, and a down network makes the
        // request fail outright. Both cases must end in the same alert with MainPage kept.
        Operator("OP101")["Experience"] = null;
        SetNetwork(networkUp);
        Start("OP101");
        WaitForAlert("Error: Error Checking Version");
        Phone.Settle();
        Assert.IsType<MainPage>(Phone.CurrentPage);
    }

    [Fact]
    public void BadgeRenewalAlertInTheServersMonth()
    {
        // The month comes from the clock at run time, so the alert is expected whenever the test
        // runs.
        Operator("OP101")["BadgeMonth"] = DateTime.Now.Month;
        Start("OP101");
        WaitForAlert("Badge Renewal: Your badge must be renewed this month!");
    }

    [Fact]
    public void PendingPool_YesSingleShiftAccept_ShowsTheTimeLeft()
    {
        Start("OP101");
        // The seeded open shifts put OP101 in the pending pool, so MainPage shows scheduling start
        // in place of the menu.
        WaitFor(() => Shown("SchedulingStartStackLayout") && !Shown("OriginalStackLayout"), "scheduling start");
        Assert.Equal("SnowHub DEN - Scheduling", Phone.CurrentPage.Title);
        Phone.Tap("Yes");
        Phone.Tap("Single Shift (8 hours)");
        WaitFor(() => Shown("SchedulingFoundStackLayout"), "found");
        Phone.Tap("Accept");
        WaitFor(() => Shown("SchedulingAcceptedLayout") && Named<Label>("AcceptedShiftTitleLabel").Text != null, "accepted");
        // The time left depends on when the test runs, so any minute count is accepted with 4 or 5
        // hours.
        Assert.Matches(@"^[45] hours and \d+ mins$", Named<Label>("AcceptedShiftTitleLabel").Text);
        // Accepting writes the status and the operator ID into shift 1 on the server.
        Assert.Equal("Accepted", (string)Shift(1)["Status"]);
        Assert.Equal("OP101", (string)Shift(1)["OperatorID"]);
        Phone.Tap("ShiftConfirmedButton");
        WaitFor(() => Shown("OriginalStackLayout") && Phone.CurrentPage.Title == "SnowHub DEN", "main menu");
    }

    [Fact]
    public void AcceptedShiftAtStartShowsTheAcceptedLayout()
    {
        // A shift already accepted by OP101 sends the start straight to the accepted layout.
        Shift(4)["Status"] = "Accepted";
        Shift(4)["OperatorID"] = "OP101";
        Start("OP101");
        WaitFor(() => Shown("SchedulingAcceptedLayout") && Named<Label>("AcceptedShiftTitleLabel").Text != null, "accepted");
    }

    [Theory]
    [InlineData("The hours do not work for me", 3)]
    [InlineData("I cannot run that machine", 2)]
    public void DenyWithAReasonFindsAnotherShift(string reason, int nextShift)
    {
        ReachAFoundShift("Single Shift (8 hours)");
        Phone.Tap("Deny");
        WaitFor(() => Shown("SchedulingNewShiftStackLayout"), "new shift reasons");
        Assert.Equal("Open", (string)Shift(1)["Status"]);
        // Sending with no reason checked must alert and not send.
        Phone.Tap("SendDenyButton");
        WaitForAlert("Please select an option why that last shift did not work");
        Phone.Check(reason);
        Phone.Tap("SendDenyButton");
        WaitFor(() => Shown("SchedulingFoundStackLayout"), "found again");
        Assert.Equal("Reserved", (string)Shift(nextShift)["Status"]);
        Assert.Equal("Open", (string)Shift(1)["Status"]);
    }

    [Fact]
    public void WaitingForAShiftAndExitGoesBackToTheMainMenu()
    {
        Start("OP101");
        WaitFor(() => Shown("SchedulingStartStackLayout"), "scheduling start");
        Phone.Tap("Yes");
        // No seeded shift matches a 24 hour request, so the page waits.
        Phone.Tap("24 Hour Shift");
        WaitFor(() => Shown("SchedulingWaitingStackLayout"), "waiting");
        Phone.Tap("Exit");
        WaitFor(() => Shown("OriginalStackLayout") && !Shown("SchedulingWaitingStackLayout"), "main menu");
        // Exit must leave no shift Reserved on the server.
        Assert.DoesNotContain(Server.Data["Shifts"].AsArray(), s => (string)s["Status"] == "Reserved");
    }

    [Fact]
    public void WaitingGoesOnAfterAFailedTry_AndFindsTheShift()
    {
        Start("OP101");
        WaitFor(() => Shown("SchedulingStartStackLayout"), "scheduling start");
        Phone.Tap("Yes");
        // Going offline before the request makes the first try fail, and the page must keep
        // waiting and not give up.
        SetNetwork(false);
        Phone.Tap("24 Hour Shift");
        WaitFor(() => Shown("SchedulingWaitingStackLayout"), "waiting");
        // The network stays down for 33 seconds before it is restored and shift 4 gets a 24 hour
        // length. Only a try made after that point can find the shift, and the wait below allows
        // 40 more seconds.
        Thread.Sleep(33000);
        SetNetwork(true);
        Shift(4)["Length"] = 24;
        WaitFor(() => Shown("SchedulingFoundStackLayout"), "found", 40);
        Assert.Equal("Reserved", (string)Shift(4)["Status"]);
    }

    [Fact]
    public void ExitWhileLookingForAnotherShiftStaysOnTheMainMenu()
    {
        // After a 16-hour search and a deny with a reason, an Exit tapped at once must leave the
        // main menu shown with no waiting layout.
        ReachAFoundShift("Double Shift (16 hours)");
        Phone.Tap("Deny");
        WaitFor(() => Shown("SchedulingNewShiftStackLayout"), "new shift reasons");
        Phone.Check("I cannot run that machine");
        Phone.Tap("SendDenyButton");
        Phone.Tap("Exit");
        Phone.Settle();
        Assert.True(Shown("OriginalStackLayout"));
        Assert.False(Shown("SchedulingWaitingStackLayout"));
    }

    [Fact]
    public void CantMakeIt_NeedsAReason_ThenSendsIt()
    {
        Start("OP101");
        WaitFor(() => Shown("SchedulingStartStackLayout"), "scheduling start");
        Phone.Tap("No");
        // Send with nothing checked alerts Select Reason. Checking Other alone then alerts Other
        // Reason because its entry is still empty.
        Phone.Tap("Send");
        WaitForAlert("Select Reason");
        Phone.Check("Other");
        Assert.True(Shown("OtherEntry"));
        Phone.Tap("Send");
        WaitForAlert("Other Reason");
        // Checking Sick and then Out of town leaves only the last one checked and hides the entry,
        // and the server keeps that reason.
        Phone.Check("Sick");
        Phone.Check("Out of town");
        Assert.False(Shown("OtherEntry"));
        Phone.Tap("Send");
        WaitForAlert("Feedback Sent: Thank you, Dana Frost.");
        WaitFor(() => Shown("OriginalStackLayout"), "main menu");
        Assert.Equal("Out of town", (string)Server.Data["SchedulingReasons"][0]["Reason"]);
    }

    [Theory]
    [InlineData("Car broke down", "Other - Car broke down")]
    [InlineData("Café closed\nno bus", "Other - Caf%C3%A9 closed%0Ano bus")]
    public void OtherReasonSendsItsText(string text, string kept)
    {
        Start("OP101");
        WaitFor(() => Shown("SchedulingStartStackLayout"), "scheduling start");
        Phone.Tap("No");
        Phone.Check("Other");
        Phone.Type("OtherEntry", text);
        Phone.Tap("Send");
        WaitForAlert("Feedback Sent");
        Assert.Equal(kept, (string)Server.Data["SchedulingReasons"][0]["Reason"]);
    }

    [Fact]
    public void ForemanAccessAsksForThePasswordOnceRight()
    {
        ClosePool();
        Start("OP101");
        // Answers queues the text for the next prompt. A wrong password alerts and leaves MainPage
        // in place.
        Phone.Answers.Enqueue("snow");
        Phone.Tap("Foreman Access");
        WaitForAlert("Wrong Password");
        Assert.IsType<MainPage>(Phone.CurrentPage);

        // The right password is saved in App.ForemanAccessPasswordSave, and the third tap, with no
        // answer queued, must still open the page.
        Phone.Answers.Enqueue("plow2026");
        Phone.Tap("Foreman Access");
        WaitForPage("Foreman Access");
        Assert.Equal("plow2026", App.ForemanAccessPasswordSave);
        Phone.Back();
        WaitFor(() => Phone.CurrentPage is MainPage, "MainPage");

        Phone.Tap("Foreman Access");
        WaitForPage("Foreman Access");
        Assert.Empty(Phone.Answers);
    }

    [Fact]
    public void EachMainMenuButtonOpensItsPage()
    {
        ClosePool();
        Start("OP101");
        WaitFor(() => Shown("ClockInButton"), "Clock In");
        (string button, Type page, string title)[] buttons =
        {
            ("Clock In", typeof(ClockInPage), "Request Clock In"),
            ("Scheduling", typeof(OperatorSchedulingPage1), "Scheduling"),
            ("Equipment Status", typeof(PreferredEquipmentPage), "Equipment Status"),
            ("My Info", typeof(ProfilePage), "My Info"),
            ("Training", typeof(TrainingMenuPage), "Training"),
            ("Bus Pass", typeof(BusPassPage), "Bus Pass"),
            ("Call", typeof(CallPage), "Call"),
        };
        foreach ((string button, Type page, string title) in buttons)
        {
            Phone.Tap(button);
            WaitFor(() => Phone.CurrentPage.GetType() == page, page.Name);
            Assert.Equal(title, Phone.CurrentPage.Title);
            Phone.Back();
            WaitFor(() => Phone.CurrentPage is MainPage, "MainPage");
        }
        // Badge Info opens no page, only an alert.
        Phone.Tap("Badge Info");
        WaitForAlert("Badge Info: Please call");

        // Reload must build a new MainPage instance in place of the old one, leaving a single page
        // on the stack.
        Page first = Phone.CurrentPage;
        Phone.Tap("Reload");
        WaitFor(() => Phone.CurrentPage is MainPage && Phone.CurrentPage != first, "a new MainPage");
        Assert.Single(Phone.Navigation.NavigationStack);
    }
}
