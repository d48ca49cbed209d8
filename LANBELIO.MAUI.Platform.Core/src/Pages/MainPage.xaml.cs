/*
 * Supplies a list template whose cells each host a GameCoreRow view as their content.
 */
using Microsoft.Maui.Controls;
using LANBELIO.MAUI.Platform.Core.Controls;

namespace LANBELIO.MAUI.Platform.Core.Pages
{
    public partial class MainPage : ContentPage
    {
        private static DataTemplate CreateGameRowTemplate()
        {
            // The factory runs on every instantiation of the template, so no two cells share a row
            // instance.
            return new DataTemplate(() =>
            {
                var gameRow = new GameCoreRow();
                var cell = new ViewCell();
                cell.View = gameRow;
                return cell;
            });
        }
    }
}
