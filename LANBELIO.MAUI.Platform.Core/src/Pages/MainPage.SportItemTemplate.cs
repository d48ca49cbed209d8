/*
 * Builds the visual cell for one sport entry: a background image layered under a row with the
 * sport's icon and name, both bound to a SportSubViewModel.
 */
using LANBELIO.MAUI.Platform.Core.SubViewModels;

namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class MainPage : ContentPage
{
    private sealed class SportItemTemplate
    {
        /// <summary>
        /// Each call creates a new ViewCell with its own views, so no view is shared between rows.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var icon = new Image
            {
                WidthRequest = 30,
                Margin = 5,
            };
            // OneTime reads Image only once, when the binding context is set. Later changes on the
            // view model do not update the icon.
            icon.SetBinding(Image.SourceProperty, nameof(SportSubViewModel.Image), BindingMode.OneTime);

            var name = new Label
            {
                TextColor = Colors.White,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14
            };
            name.SetBinding(Label.TextProperty, nameof(SportSubViewModel.Name), BindingMode.OneTime);

            // Both children sit in the grid's single cell. The background image is added first, so
            // the icon-and-name row draws on top of it.
            Grid grid = new Grid
            {
                Children =
                {
                    new Image
                    {
                        // AspectFill covers the whole cell and crops the background instead of
                        // leaving empty bands.
                        Aspect = Aspect.AspectFill,
                        Source = ImageSource.FromFile("lhsmenuitembg")
                    },
                    new HorizontalStackLayout
                    {
                        Children =
                        {
                            icon,
                            name
                        }
                    }
                }
            };
            return new ViewCell { View = grid };
        }
    }
}
