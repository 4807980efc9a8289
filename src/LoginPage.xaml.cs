/*
 * Logs an operator in by matching the entered phone number against the full operator list, then
 * records them in App and opens MainPage.
 */
using CalvaVan.Classes;

namespace CalvaVan;

public partial class LoginPage : ContentPage
{
	public LoginPage()
	{
		InitializeComponent();
	}

	private async void LoginButtonClicked(object sender, EventArgs e)
	{
		string phone = PhoneEntry.Text;
		if (phone == null || phone.Trim() == "")
		{
			await DisplayAlert("Phone Number", "Please enter your phone number", "Ok");
			return;
		}
		List<OperatorClass> operators = await OperatorClass.GetAllOperators();
		// Only the entry is trimmed; PrimaryPhone must match exactly, so "555 1234" does not match
		// "5551234", and the first of two operators with one number wins.
		OperatorClass op = operators.FirstOrDefault(o => o.PrimaryPhone == phone.Trim());
		if (op == null)
		{
			await DisplayAlert("Not Found", "No operator has this phone number", "Ok");
			return;
		}
		App.OperatorUnique = op.OperatorID;
		App.OperatorName = op.OperatorName;
		App.UserPhone = op.PrimaryPhone;
		App.OperatorUniqueSave = op.OperatorID;
		App.UserPhoneSave = op.PrimaryPhone;
		App.IsUserLoggedInSave = true;
		// Inserting MainPage below this page before popping leaves MainPage, not the login page,
		// on the stack.
		Navigation.InsertPageBefore(new MainPage(), this);
		await Navigation.PopAsync(true);
	}
}
