/*
 * Once ScheduleClass returns the shifts for the current time, adds one label per entry with
 * operator, machine and hours. When the list is empty, adds a single notice instead.
 */
using CalvaVan.Classes;

namespace CalvaVan;

public partial class ForemanAccessPage : ContentPage
{
	public ForemanAccessPage()
	{
		InitializeComponent();
		GetWhoIsOnSchedule();
	}

	private async void GetWhoIsOnSchedule()
	{
		List<ScheduleClass> schedule = await ScheduleClass.GetWhoIsOnSchedule(DateTime.Now);
		if (schedule.Count == 0)
		{
			ScheduleLayout.Children.Add(new Label { Text = "No one is on schedule right now", TextColor = Colors.Black });
		}
		foreach (ScheduleClass s in schedule)
		{
			ScheduleLayout.Children.Add(new Label { Text = $"{s.OperatorName} - {s.MakeModel} ({s.Barcode}), {s.StartTimeStr} to {s.EndTimeStr}", TextColor = Colors.Black });
		}
	}
}
