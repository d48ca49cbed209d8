/*
 * Code-behind for the terms page; it only loads its XAML.
 */
namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class TermsPage : ContentPage
{
    public TermsPage()
    {
        InitializeComponent();
    }
}
