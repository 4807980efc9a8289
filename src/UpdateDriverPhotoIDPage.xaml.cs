/*
 * A page that has no code beyond loading its markup.
 */
namespace CalvaVan;

public partial class UpdateDriverPhotoIDPage : ContentPage
{
	public UpdateDriverPhotoIDPage()
	{
		InitializeComponent();
	}
}
