/*
 * Keeps a toggle label and an empty-list message in step with favsOnly for lists that can be
 * filtered to favourites. Subclasses set favsOnly and then call RefreshFavToggle, which raises
 * change notifications through the setters.
 */
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.ViewModels
{
    public class FavouriteBaseModel : BaseViewModel
    {
        protected bool favsOnly;
        string _favToggleText;
        public string FavToggleText
        {
            get { return _favToggleText; }
            set
            {
                // Equal values return early, so calling RefreshFavToggle again raises no
                // notification.
                if (_favToggleText == value)
                    return;

                _favToggleText = value;
                RaisePropertyChanged(nameof(FavToggleText));
            }
        }

        string _emptyItemsText;
        public string EmptyItemsText
        {
            get { return _emptyItemsText; }
            set
            {
                if (_emptyItemsText == value)
                    return;

                _emptyItemsText = value;
                RaisePropertyChanged(nameof(EmptyItemsText));
            }
        }

        protected void RefreshFavToggle()
        {
            if (favsOnly)
            {
                // The label names the mode a tap switches to, not the current one.
                FavToggleText = "Show All";
                EmptyItemsText = "No Favourites Selected";
            }
            else
            {
                FavToggleText = "Show Favs";
                EmptyItemsText = "Loading ...";
            }
        }
    }
}
