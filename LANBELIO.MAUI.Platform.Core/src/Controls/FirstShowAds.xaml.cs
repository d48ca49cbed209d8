/*
 * Code-behind for a content view whose layout is declared in XAML.
 */
namespace LANBELIO.MAUI.Platform.Core.Controls;

public partial class FirstShowAds : ContentView
{
    public FirstShowAds()
    {
        // Builds the XAML-declared content.
        InitializeComponent();
    }
}
