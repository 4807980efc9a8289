/*
 * The W4 button fetches a link from OperatorClass and opens it in the default browser.
 */
using CalvaVan.Classes;

namespace CalvaVan;

public partial class W2or1099Page : ContentPage
{
	public W2or1099Page()
	{
		InitializeComponent();
	}

	private async void W4Button_Clicked(object sender, EventArgs e)
	{
		string link = await OperatorClass.GetW4Link();
		await Browser.Default.OpenAsync(link);
	}
}
