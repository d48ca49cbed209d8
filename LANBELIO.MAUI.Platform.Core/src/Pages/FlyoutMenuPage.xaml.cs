/*
 * Code-behind for a MAUI page whose constructor loads its XAML-declared layout.
 */
namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class FlyoutMenuPage : ContentPage
{
    public FlyoutMenuPage()
	{
        // Builds the controls declared in the paired XAML markup.
        InitializeComponent();
    }
}
