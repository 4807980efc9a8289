/*
 * A page whose code does nothing beyond loading its markup.
 */
namespace CalvaVan;

public partial class CallPage : ContentPage
{
	public CallPage()
	{
		InitializeComponent();
	}
}
