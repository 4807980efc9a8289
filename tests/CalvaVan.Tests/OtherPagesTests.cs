/*
 * Covers the other pages: the equipment matrix with saved and failed changes, the bus pass text,
 * the training list, the foreman schedule list, the W-4 link and the resume event. Page contents
 * are read through UiThread.Main.Invoke, which runs the read on the UI thread and waits for the
 * result.
 */
using CalvaVan.Classes;
using Phone;
using Xunit;

namespace CalvaVan.Tests;

public class OtherPagesTests : AppTest
{
    /// <summary>
    /// Expects the page content to be a ScrollView holding a Layout and returns the text of its
    /// Label children in order. A page of any other shape throws on the cast.
    /// </summary>
    private List<string> Labels() => UiThread.Main.Invoke(() =>
        ((Layout)((ScrollView)((ContentPage)Phone.CurrentPage).Content).Content).Children.OfType<Label>().Select(l => l.Text).ToList());

    [Fact]
    public void EquipmentMatrixShowsTheValuesAndSendsChanges()
    {
        Start("OP102");
        // Eleven labels means every row is built. Row 0 is Trucking, row 1 Broom, row 5 Dozer and
        // row 10 Foreman.
        WaitFor(() => Phone.CurrentPage is EquipmentMatrix && Labels().Count == 11, "the matrix");
        Assert.Equal("Broom: ", Labels()[1]);
        Phone.Tap("BroomCertified");
        WaitFor(() => (string)Operator("OP102")["Experience"]["Broom"] == "Certified", "Broom certified on the server");
        Assert.Equal("Broom: Certified", Labels()[1]);
        Phone.Tap("MelterExperienced");
        WaitFor(() => (string)Operator("OP102")["Experience"]["Melter"] == "Experienced", "Melter experienced on the server");
        // With the network down, the tap alerts Not Saved and the Dozer label stays empty.
        SetNetwork(false);
        Phone.Tap("DozerCertified");
        WaitForAlert("Not Saved");
        Assert.Equal("Dozer: ", Labels()[5]);
        SetNetwork(true);
        Phone.Dispose();

        Start("OP101");
        // OP101 is not routed to the matrix at start, so the page is pushed on the UI thread and
        // must fill from OP101's own server record.
        UiThread.Main.Invoke(() => { _ = Phone.Navigation.PushAsync(new EquipmentMatrix()); });
        WaitFor(() => Phone.CurrentPage is EquipmentMatrix && Labels().Count == 11, "the matrix");
        Assert.Equal("Trucking: Experienced", Labels()[0]);
        Assert.Equal("Broom: Certified", Labels()[1]);
        Assert.Equal("Foreman: ", Labels()[10]);
    }

    [Fact]
    public void BusPassShowsTheServersText()
    {
        OpenFromMenu("OP101", "Bus Pass");
        WaitFor(() => Named<Label>("BusPassLabel").Text == (string)Server.Data["BusPassInfo"], "bus pass text");
    }

    [Fact]
    public void TrainingListsTheVideosThatAreNotClockInVideos()
    {
        OpenFromMenu("OP101", "Training");
        WaitFor(() => UiThread.Main.Invoke(() => Named<StackLayout>("VideosLayout").Children.Count) == 2, "two videos");
        Assert.Equal(new[] { "Airfield Safety", "Broom Basics" }, UiThread.Main.Invoke(() => Named<StackLayout>("VideosLayout").Children.Cast<Label>().Select(l => l.Text).ToArray()));
    }

    [Theory]
    [InlineData("Accepted", "Rita Gomez - Mack Dump Truck (TR-550), ")]
    [InlineData("Done", "No one is on schedule right now")]
    public void ForemanAccessListsWhoIsOnScheduleNow(string shiftStatus, string line)
    {
        // The shift is chosen by its position in the array, not by Id. The saved password lets the
        // menu open the page without a prompt.
        Server.Data["Shifts"][4]["Status"] = shiftStatus;
        PhonePreferences.Store["ForemanAccessPassword"] = "plow2026";
        OpenFromMenu("OP101", "Foreman Access");
        WaitFor(() => UiThread.Main.Invoke(() => Named<StackLayout>("ScheduleLayout").Children.Count) == 1, "the list");
        Assert.StartsWith(line, UiThread.Main.Invoke(() => ((Label)Named<StackLayout>("ScheduleLayout").Children[0]).Text));
    }

    [Fact]
    public void W2PageOpensTheW4LinkInTheBrowser()
    {
        Start("OP104");
        WaitForPage("W2 or 1099");
        Phone.Tap("Open W-4 Form");
        WaitFor(() => PhoneBrowser.Opened.Contains("https://forms.snowops.example/w4"), "the W-4 link opened");
    }

    [Fact]
    public void ResumeRaisesAppResumed()
    {
        int resumed = 0;
        EventHandler count = (s, e) => resumed++;
        MessagingService.AppResumed += count;
        Start("OP101");
        // AppResumed must fire exactly once, and the handler is removed before the assert so no
        // later raise is counted.
        Phone.Resume();
        MessagingService.AppResumed -= count;
        Assert.Equal(1, resumed);
    }
}
