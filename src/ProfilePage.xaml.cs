/*
 * Fills the profile labels from ProfileClass.GetProfile once it returns, leaving every label
 * untouched when it gives null, and opens PayRatesPage from its button.
 */
using CalvaVan.Classes;

namespace CalvaVan;

public partial class ProfilePage : ContentPage
{
	public ProfilePage()
	{
		InitializeComponent();
		GetProfile();
	}

	private async void GetProfile()
	{
		ProfileClass p = await ProfileClass.GetProfile();
		if (p == null)
		{
			return;
		}
		NameLabel.Text = p.Name;
		AddressLabel.Text = p.Address;
		CityLabel.Text = p.City;
		StateLabel.Text = p.State;
		ZipLabel.Text = p.Zip;
		// The "/" in this format is the current culture's date separator, so a phone set to a
		// culture that uses dots shows 03.07.1985.
		BirthdateLabel.Text = p.Birthdate.ToString("MM/dd/yyyy");
		AirportIDLabel.Text = p.AirportID;
		DriversIDLabel.Text = p.DriversID;
		PrimaryPhoneLabel.Text = p.PrimaryPhone;
		SecondaryPhoneLabel.Text = p.SecondaryPhone;
		EmergencyContactLabel.Text = p.EmergencyContact;
		EmergencyContactNumberLabel.Text = p.EmergencyContactNumber;
		CompanyNameLabel.Text = p.CompanyName;
		ReferenceLabel.Text = p.Reference;
		HaveCDLLabel.Text = p.HaveCDL ? "Yes" : "No";
		EmailLabel.Text = p.Email;
	}

	private void PayRatesButton_Clicked(object sender, EventArgs e)
	{
		Navigation.PushAsync(new PayRatesPage(), true);
	}
}
