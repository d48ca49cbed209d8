/*
 * Code-behind for the About Us page; it only loads its XAML.
 */
namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class AboutUsPage : ContentPage
{
    public AboutUsPage()
    {
        InitializeComponent();
    }
}
