/*
 * Code-behind of the game watch page: it subscribes the view model's events while the page is on
 * screen, drops them when the page leaves, and passes game row taps on.
 */
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using LANBELIO.MAUI.Platform.Core.ViewModels;

namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class GameWatchPage : ContentPage
{
    public GameWatchPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Cast on each use: a BindingContext of another type throws InvalidCastException, and a null
    /// one throws at the call.
    /// </summary>
    private GameWatchViewModel ViewModel => (GameWatchViewModel)BindingContext;

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.SubscribeEvents();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ViewModel.UnsubscribeEvents();
    }

    /// <summary>
    /// Date headers are not games, so a tap on one does nothing.
    /// </summary>
    private void gameListView_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        if (e.DataItem is GameCoreSubViewModel row && row.RowType != GameCoreRowType.DateHeader)
            ViewModel.OnGameSelectedItemTapped(row);
    }
}
