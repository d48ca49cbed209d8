/*
 * Builds the main page by loading its markup, giving dateListView a code-built group header, and
 * setting the injected model as the page's binding context. Each header is a stretched background
 * image with a bold white label bound to the group's DateText.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using LANBELIO.MAUI.Platform.Core.ViewModels;

namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class MainPage : ContentPage
{
    public MainPage(MainPageModel mainPageModel)
	{
		InitializeComponent();
        // The factory runs for each group header, so every header gets its own grid, image and
        // label.
        dateListView.GroupHeaderTemplate = new DataTemplate(() =>
        {
            var grid = new Grid();
            var image = new Image()
            {
                Aspect = Aspect.Fill,
                Source = ImageSource.FromFile("lhsmenuitembg")
            };
            grid.Children.Add(image);
            var label = new Label { 
                TextColor = Colors.White,
                VerticalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(15, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                BackgroundColor = Colors.Transparent
            };
            // OneTime reads DateText once when the header gets its context and ignores later
            // changes to it.
            label.SetBinding(Label.TextProperty, new Binding("DateText", BindingMode.OneTime));
            var stack = new HorizontalStackLayout();
            stack.Children.Add(label);
            // Added after the image, so the label draws on top of the background.
            grid.Children.Add(stack);

            return new ViewCell()
            {
                View = grid
            };
        });

        BindingContext = mainPageModel;
	}
}
