/*
 * Code-behind for another XAML-defined content view with no added logic.
 */
namespace LANBELIO.MAUI.Platform.Core.Controls;

public partial class FirstSync : ContentView
{
	public FirstSync()
	{
		// Without this call the view's XAML content is never created.
		InitializeComponent();
	}
}
