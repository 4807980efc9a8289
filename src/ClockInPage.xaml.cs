/*
 * The clock-in button sends the current coordinates to MaintenanceClass, shows its reply, then
 * starts background location and pops this page.
 */
using CalvaVan.Classes;

namespace CalvaVan;

public partial class ClockInPage : ContentPage
{
	public ClockInPage()
	{
		InitializeComponent();
	}

	private async void RequestClockInButton_Clicked(object sender, EventArgs e)
	{
		Location location = await Geolocation.GetLocationAsync();
		// Invariant formatting keeps a dot as the decimal separator in any culture, e.g.
		// "39.8561,-104.6737".
		string reply = await MaintenanceClass.ResquestMaintenanceClockIn(FormattableString.Invariant($"{location.Latitude},{location.Longitude}"));
		await DisplayAlert("Clock In", reply, "Ok");
		await BackgroundLocation.StartBackgroundLocation();
		await Navigation.PopAsync(true);
	}
}
