/*
 * A page whose code only loads its markup.
 */
namespace CalvaVan;

public partial class OperatorSchedulingPage1 : ContentPage
{
	public OperatorSchedulingPage1()
	{
		InitializeComponent();
	}
}
