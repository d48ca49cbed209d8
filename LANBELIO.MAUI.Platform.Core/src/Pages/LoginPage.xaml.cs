/*
 * Code-behind for the login page; it only loads its XAML.
 */
namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class LoginPage : ContentPage
{
    public LoginPage()
    {
        InitializeComponent();
    }
}
