/*
 * Once VideoClass.GetVideos(false) returns, adds one label per video showing its display name, in
 * list order. An empty list adds nothing.
 */
using CalvaVan.Classes;

namespace CalvaVan;

public partial class TrainingMenuPage : ContentPage
{
	public TrainingMenuPage()
	{
		InitializeComponent();
		GetVideos();
	}

	private async void GetVideos()
	{
		List<VideoClass> videos = await VideoClass.GetVideos(false);
		foreach (VideoClass video in videos)
		{
			VideosLayout.Children.Add(new Label { Text = video.VideoDisplayName, TextColor = Colors.Black, FontSize = 18 });
		}
	}
}
