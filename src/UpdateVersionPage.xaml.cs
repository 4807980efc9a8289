/*
 * The code only loads the page's markup.
 */
namespace CalvaVan;

public partial class UpdateVersionPage : ContentPage
{
	public UpdateVersionPage()
	{
		InitializeComponent();
	}
}
