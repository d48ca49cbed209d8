/*
 * Code-behind that passes search-bar text and tapped list items to the FavouriteTeamsViewModel
 * cached from the binding context, which must be set before either event fires.
 */
using LANBELIO.MAUI.Platform.Core.ViewModels;

namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class FavouriteTeamsPage : ContentPage
{
	FavouriteTeamsViewModel _viewModel;
    public FavouriteTeamsPage()
	{
		InitializeComponent();
	}

    private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
    {
		var sb = (SearchBar)sender;

        Shared.DD.DL("OnChanged: " + sb.Text);
        
        _viewModel.SearchCommand.Execute(sb.Text);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
		// Cached for the event handlers; a context of any other type leaves it null.
		_viewModel = this.BindingContext as FavouriteTeamsViewModel;
    }

    private void SfListView_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
		// The cast requires the list's items to be FavouriteSubViewModel instances.
		_viewModel.ItemTapped((SubViewModels.FavouriteSubViewModel)e.DataItem);
    }
}
