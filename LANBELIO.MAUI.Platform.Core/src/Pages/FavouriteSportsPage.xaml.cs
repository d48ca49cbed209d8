/*
 * Code-behind that forwards search bar text changes and list taps to the view model taken from the
 * page's binding context.
 */
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using LANBELIO.MAUI.Platform.Core.ViewModels;
namespace LANBELIO.MAUI.Platform.Core.Pages
{
    public partial class FavouriteSportsPage : ContentPage 
    {
        /// <summary>
        /// Reassigned on every binding context change and null until one arrives.
        /// </summary>
        FavouriteSportsViewModel _viewModel;
        public FavouriteSportsPage()
        {
            InitializeComponent();
        }

        private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textbox = sender as SearchBar;

            // Sends the search bar's current text, not the event's old and new values.
            _viewModel.SearchCommand.Execute(textbox.Text);
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            _viewModel = this.BindingContext as FavouriteSportsViewModel;
        }

        private void SfListView_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            // The tapped item becomes null if it is not a FavouriteSubViewModel.
            _viewModel.ItemTapped(e.DataItem as FavouriteSubViewModel);
        }
    }
   
}
