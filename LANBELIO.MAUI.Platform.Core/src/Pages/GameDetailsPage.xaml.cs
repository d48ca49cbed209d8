/*
 * Code-behind for the game details page; it only loads its XAML.
 */
namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class GameDetailsPage : ContentPage
{
    public GameDetailsPage()
    {
        InitializeComponent();
    }
}
