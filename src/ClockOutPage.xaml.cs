/*
 * The clock-out button sends the current coordinates to MaintenanceClass, shows its reply, then
 * stops background location and pops this page.
 */
using CalvaVan.Classes;

namespace CalvaVan;

public partial class ClockOutPage : ContentPage
{
	public ClockOutPage()
	{
		InitializeComponent();
	}

	private async void RequestClockOutButton_Clicked(object sender, EventArgs e)
	{
		Location location = await Geolocation.GetLocationAsync();
		// Invariant formatting keeps a dot as the decimal separator whatever the phone's culture
		// is set to.
		string reply = await MaintenanceClass.ResquestMaintenanceClockOut(FormattableString.Invariant($"{location.Latitude},{location.Longitude}"));
		await DisplayAlert("Clock Out", reply, "Ok");
		await BackgroundLocation.StopBackgroundLocation();
		await Navigation.PopAsync(true);
	}
}
