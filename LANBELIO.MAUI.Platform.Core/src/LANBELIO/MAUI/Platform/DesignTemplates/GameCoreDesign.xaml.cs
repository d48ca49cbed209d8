/*
 * Builds the "Whats On" page entirely in code: a game list fills both grid rows, with a filter
 * bar, a sport picker and a date picker laid over it. Three row templates are created once, stored
 * in Resources and given to a selector that picks one for each game item. Every control takes its
 * data and commands through binding paths on the page's BindingContext, such as GameCollection,
 * SportsFilterCommand and the IsSportSelectVisible and IsDateSelectVisible flags that show the two
 * pickers.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using LANBELIO.MAUI.Platform.Core.Controls;
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using LANBELIO.MAUI.Platform.Core.ViewModels;

namespace LANBELIO.MAUI.Platform.DesignTemplates;

[XamlFilePath("DesignTemplates/GameCoreDesign.xaml")]
public partial class GameCoreDesign : ContentPage
{
	public GameCoreDesign()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The whole page is built in code; the row templates are added to Resources under keys and
	/// also handed to the selector, so each template is created once and shared by both.
	/// </summary>
	private void InitializeComponent()
	{
		Title = "Whats On";

		var coreRow = new DataTemplate(new CoreRowTemplate { root = this }.LoadDataTemplate);
		Resources.Add("CoreRow", coreRow);
		var dateHeader = new DataTemplate(new DateHeaderTemplate { root = this }.LoadDataTemplate);
		Resources.Add("DateHeader", dateHeader);
		var coreRowLocked = new DataTemplate(new CoreRowLockedTemplate { root = this }.LoadDataTemplate);
		Resources.Add("CoreRowLocked", coreRowLocked);

		var selector = new GameCoreDataTemplateSelector
		{
			CoreRow = coreRow,
			CoreRowLocked = coreRowLocked,
			DateHeader = dateHeader
		};
		Resources.Add("GameCoreSelector", selector);

		var rootGrid = new Grid
		{
			Margin = new Thickness(0),
			Padding = new Thickness(0),
			BackgroundColor = Colors.DarkKhaki
		};
		rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
		rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

		var dateButton = new Button
		{
			HeightRequest = 30,
			Text = "[-]",
			VerticalOptions = LayoutOptions.Start,
			WidthRequest = 50,
			ZIndex = 2000
		};
		Grid.SetRowSpan(dateButton, 2);
		dateButton.SetBinding(Button.CommandProperty, "DateSelectCommand");
		rootGrid.Children.Add(dateButton);

		var gameList = new ListView
		{
			BackgroundColor = Colors.Red,
			HasUnevenRows = true,
			ItemTemplate = selector,
			VerticalOptions = LayoutOptions.Fill
		};
		Grid.SetRow(gameList, 0);
		Grid.SetRowSpan(gameList, 2);
		gameList.SetBinding(ListView.ItemsSourceProperty, "GameCollection");
		gameList.SetBinding(ListView.SelectedItemProperty, "GameSelectedItem");
		rootGrid.Children.Add(gameList);

		GameFiltersGrid = new Grid
		{
			Padding = new Thickness(8),
			BackgroundColor = Colors.Green,
			HeightRequest = 50,
			VerticalOptions = LayoutOptions.End,
			StyleId = "GameFiltersGrid"
		};
		Grid.SetRow(GameFiltersGrid, 0);
		Grid.SetRowSpan(GameFiltersGrid, 2);

		var filterButtons = new HorizontalStackLayout
		{
			VerticalOptions = LayoutOptions.End
		};
		filterButtons.Children.Add(CreateFilterButton("1", "TeamFilterImage"));
		filterButtons.Children.Add(CreateFilterButton("2", "CompFilterImage"));
		filterButtons.Children.Add(CreateFilterButton("3", "ChannelFilterImage"));
		filterButtons.Children.Add(CreateFilterButton("4", "SportFilterImage"));
		GameFiltersGrid.Children.Add(filterButtons);

		var sportButtonLayout = new HorizontalStackLayout
		{
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.End
		};
		Grid.SetRowSpan(sportButtonLayout, 2);
		var sportButton = new ImageButton
		{
			Margin = new Thickness(5, 0, 5, 8),
			HeightRequest = 30,
			HorizontalOptions = LayoutOptions.End,
			Scale = 1.5,
			WidthRequest = 30
		};
		sportButton.SetBinding(ImageButton.CommandProperty, "SportsSelectCommand");
		sportButton.SetBinding(ImageButton.SourceProperty, "SelectedSportImage");
		sportButtonLayout.Children.Add(sportButton);
		GameFiltersGrid.Children.Add(sportButtonLayout);
		rootGrid.Children.Add(GameFiltersGrid);

		SportSelectGrid = new Grid
		{
			BackgroundColor = Colors.Blue,
			ZIndex = 1000,
			HorizontalOptions = LayoutOptions.End,
			TranslationY = -50,
			WidthRequest = 200,
			StyleId = "SportSelectGrid"
		};
		Grid.SetRow(SportSelectGrid, 1);
		SportSelectGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSportSelectVisible");
		var sportList = new ListView
		{
			BackgroundColor = Colors.Green,
			HasUnevenRows = true,
			RowHeight = 40,
			SeparatorVisibility = SeparatorVisibility.None,
			VerticalOptions = LayoutOptions.Fill,
			ItemTemplate = new DataTemplate(new SportRowTemplate { root = this }.LoadDataTemplate)
		};
		sportList.SetBinding(ListView.ItemsSourceProperty, "SportCollection");
		sportList.SetBinding(ListView.SelectedItemProperty, "SportsSelectedItem");
		SportSelectGrid.Children.Add(sportList);
		rootGrid.Children.Add(SportSelectGrid);

		DateSelectGrid = new Grid
		{
			BackgroundColor = Colors.Blue,
			ZIndex = 1200,
			HorizontalOptions = LayoutOptions.End,
			TranslationY = -50,
			WidthRequest = 200,
			StyleId = "DateSelectGrid"
		};
		Grid.SetRow(DateSelectGrid, 0);
		Grid.SetRowSpan(DateSelectGrid, 2);
		DateSelectGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDateSelectVisible");
		var dateList = new ListView
		{
			BackgroundColor = Colors.Green,
			HasUnevenRows = true,
			RowHeight = 40,
			SeparatorVisibility = SeparatorVisibility.None,
			VerticalOptions = LayoutOptions.Fill,
			ItemTemplate = new DataTemplate(new DateRowTemplate { root = this }.LoadDataTemplate)
		};
		dateList.SetBinding(ListView.ItemsSourceProperty, "DateSelectCollection");
		dateList.SetBinding(ListView.SelectedItemProperty, "DateSelectedItem");
		DateSelectGrid.Children.Add(dateList);
		rootGrid.Children.Add(DateSelectGrid);

		Content = rootGrid;
	}

	private static ImageButton CreateFilterButton(string commandParameter, string imagePath)
	{
		var button = new ImageButton
		{
			Margin = new Thickness(5, 0, 5, 8),
			CommandParameter = commandParameter,
			HeightRequest = 35,
			Scale = 1.5,
			WidthRequest = 35
		};
		// Each filter button runs the same command, and its CommandParameter from "1" to "4" tells
		// the command which filter was picked.
		button.SetBinding(ImageButton.CommandProperty, "SportsFilterCommand");
		// imagePath is a binding path on the context, not a file, so each button's picture comes
		// from a view-model property.
		button.SetBinding(ImageButton.SourceProperty, imagePath);
		return button;
	}

	private Grid GameFiltersGrid;
	private Grid SportSelectGrid;
	private Grid DateSelectGrid;

	private sealed class CoreRowTemplate
	{
		internal GameCoreDesign root;

		/// <summary>
		/// The DataTemplate calls this for each cell it needs, so every row gets its own ViewCell
		/// and view.
		/// </summary>
		internal object LoadDataTemplate() => new ViewCell { View = new GameCoreRow() };
	}

	private sealed class DateHeaderTemplate
	{
		internal GameCoreDesign root;

		internal object LoadDataTemplate() => new ViewCell { View = new GameCoreDateHeader() };
	}

	private sealed class CoreRowLockedTemplate
	{
		internal GameCoreDesign root;

		internal object LoadDataTemplate() => new ViewCell { View = new GameCoreRowLocked() };
	}

	private sealed class SportRowTemplate
	{
		internal GameCoreDesign root;

		internal object LoadDataTemplate()
		{
			var icon = new Image { WidthRequest = 30, Margin = 5 };
			// OneTime bindings read Image and Name once when the cell binds, so later changes to
			// those properties do not redraw the row.
			icon.SetBinding(Image.SourceProperty, nameof(SportSubViewModel.Image), BindingMode.OneTime);
			var name = new Label { TextColor = Colors.White, VerticalOptions = LayoutOptions.Center, FontSize = 14 };
			name.SetBinding(Label.TextProperty, nameof(SportSubViewModel.Name), BindingMode.OneTime);
			return new ViewCell { View = new HorizontalStackLayout { Children = { icon, name } } };
		}
	}

	private sealed class DateRowTemplate
	{
		internal GameCoreDesign root;

		internal object LoadDataTemplate()
		{
			var date = new Label { TextColor = Colors.White, VerticalOptions = LayoutOptions.Center, FontSize = 14, Margin = 5 };
			date.SetBinding(Label.TextProperty, nameof(DateSelectSubViewModel.DateText), BindingMode.OneTime);
			return new ViewCell { View = date };
		}
	}
}
