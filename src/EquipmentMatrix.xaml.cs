using System.Reflection;

namespace CalvaVan;

public partial class EquipmentMatrix : ContentPage
{
	public EquipmentMatrix()
	{
		InitializeComponent();
		GetExperience();
	}

	/// <summary>
	/// One row per ExpClass kind: its value, and an Experienced and a Certified button that send the
	/// change and show the new value once the service has taken it.
	/// </summary>
	private async void GetExperience()
	{
		ExpClass exp = await ExpClass.GetExperience();
		foreach (PropertyInfo kind in typeof(ExpClass).GetProperties())
		{
			Label label = new Label { Text = kind.Name + ": " + kind.GetValue(exp), TextColor = Colors.Black, FontSize = 18 };
			StackLayout row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 10 };
			row.Children.Add(MatrixButton(kind.Name, "Experienced", false, label));
			row.Children.Add(MatrixButton(kind.Name, "Certified", true, label));
			MatrixLayout.Children.Add(label);
			MatrixLayout.Children.Add(row);
		}
	}

	private Button MatrixButton(string kind, string text, bool isCert, Label label)
	{
		Button button = new Button { Text = text, AutomationId = kind + text };
		button.Clicked += async (s, e) =>
		{
			if (await ExpClass.UpdateExperience(kind, isCert))
			{
				label.Text = kind + ": " + text;
			}
			else
			{
				await DisplayAlert("Not Saved", "Your " + kind + " experience was not saved. Please try again.", "Ok");
			}
		};
		return button;
	}
}
