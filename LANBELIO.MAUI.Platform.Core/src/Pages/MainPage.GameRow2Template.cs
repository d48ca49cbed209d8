/*
 * Supplies a static helper on MainPage that returns a data template wrapping a GameCoreRow2
 * control in a view cell.
 */
using LANBELIO.MAUI.Platform.Core.Controls;
using View = Microsoft.Maui.Controls.BindableObject;
using FreshMvvm;

namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class MainPage : ContentPage
{
    private static DataTemplate CreateGameRow2Template()
    {
        // The factory lambda runs each time the template creates content, so every row gets its
        // own cell and control.
        return new DataTemplate(() =>
        {
            var cell = new ViewCell();
            cell.View = new GameCoreRow2();
            return cell;
        });
    }
}
