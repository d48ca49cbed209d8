namespace LANBELIO.MAUI.Platform.Core.Controls;

/// <summary>
/// The pitch background behind a page's content.
/// </summary>
public partial class BackgroundImage : ContentView
{
	public BackgroundImage()
	{
		InitializeComponent();
	}
}
