/*
 * Loads bus pass text from OperatorClass when built and shows it in one label.
 */
using CalvaVan.Classes;

namespace CalvaVan;

public partial class BusPassPage : ContentPage
{
	public BusPassPage()
	{
		InitializeComponent();
		GetBusPassInfo();
	}

	private async void GetBusPassInfo()
	{
		BusPassLabel.Text = await OperatorClass.GetBusPassInfo();
	}
}
