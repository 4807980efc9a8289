/*
 * Runs the app on a simulated phone to test login: starting without an operator shows the login
 * page, starting with one shows the main page, and a typed phone number either logs in and saves
 * the operator or raises an alert and stays.
 */
using Xunit;

namespace CalvaVan.Tests;

public class StartAndLoginTests : AppTest
{
    [Fact]
    public void NotLoggedInStartsOnTheLoginPage_LoggedInOnMainPage()
    {
        Start();
        Assert.IsType<LoginPage>(Phone.CurrentPage);
        Assert.Equal("Login Page", Phone.CurrentPage.Title);
        Phone.Dispose();

        // Passing an operator unique starts the app already logged in as that operator.
        Start("OP101");
        Assert.IsType<MainPage>(Phone.CurrentPage);
        Assert.Equal("OP101", App.OperatorUnique);
        Assert.Equal("3035550101", App.UserPhone);
    }

    [Fact]
    public void LoginWithAnOperatorsPhoneOpensMainPageAndSavesTheOperator()
    {
        Start();
        Phone.Type("PhoneEntry", "3035550106");
        Phone.Tap("Login");
        WaitFor(() => Phone.CurrentPage is MainPage, "MainPage");
        // One stack entry means the main page replaced the login page instead of being pushed on
        // top of it.
        Assert.Single(Phone.Navigation.NavigationStack);
        Assert.Equal("OP106", App.OperatorUnique);
        Assert.Equal("Rita Gomez", App.OperatorName);
        Assert.True(App.IsUserLoggedInSave);
        Assert.Equal("OP106", App.OperatorUniqueSave);
        Assert.Equal("3035550106", App.UserPhoneSave);
    }

    [Theory]
    [InlineData("", "Phone Number")]
    [InlineData("3035559999", "Not Found")]
    public void LoginWithAnEmptyOrUnknownPhoneAlertsAndStays(string phone, string alert)
    {
        Start();
        Phone.Type("PhoneEntry", phone);
        Phone.Tap("Login");
        // An empty entry and an unregistered number each expect a different alert.
        WaitForAlert(alert);
        Assert.IsType<LoginPage>(Phone.CurrentPage);
        Assert.False(App.IsUserLoggedInSave);
    }
}
