/*
 * Connects the main page to its MainViewModel: appearing and disappearing subscribe and
 * unsubscribe the view model's events, loader methods build the list's row, header and menu-item
 * views, and click and tap handlers pass user actions to the view model. Every handler reads the
 * view model from BindingContext, so that must be a MainViewModel before any handler runs.
 */
using FreshMvvm;
using Microsoft.Maui.Controls;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Controls;
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using LANBELIO.MAUI.Platform.Core.ViewModels;

namespace LANBELIO.MAUI.Platform.Core.Pages;

public partial class MainPage : ContentPage
{
	public MainPage()
	{
		// Builds the page in code (MainPage.g.cs), so the row templates exist only after this call
		// returns.
		InitializeComponent();
	}

	private Button titleLabel;
	private Syncfusion.Maui.ListView.SfListView gameListView;
	private Grid GameFiltersGrid;
	private Grid sportSelectGrid;
	private Grid dateSelectGrid;
	private IsBusyContentView isBusyContentView;

	/// <summary>
	/// Cast again on each access; a BindingContext of another type throws InvalidCastException.
	/// </summary>
	private MainViewModel ViewModel => (MainViewModel)BindingContext;

	protected override void OnAppearing()
	{
		base.OnAppearing();
		// Paired with UnsubscribeEvents in OnDisappearing, so the subscriptions last only while
		// the page is shown.
		ViewModel.SubscribeEvents();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		ViewModel.UnsubscribeEvents();
	}

	/// <summary>
	/// Each call builds a new template and returns one fresh content instance from it.
	/// </summary>
	private object LoadCoreRowTemplate() => CreateGameRowTemplate().CreateContent();

	private object LoadCoreRow2Template() => CreateGameRow2Template().CreateContent();

	private object LoadDateHeaderTemplate() => new ViewCell { View = new GameCoreDateHeader() };

	private object LoadCoreRowLockedTemplate() => new ViewCell { View = new GameCoreRowLocked() };

	private object LoadSportItemTemplate() => new SportItemTemplate().LoadDataTemplate();

	private object LoadDateItemTemplate()
	{
		var label = new Label
		{
			TextColor = Colors.White,
			VerticalTextAlignment = TextAlignment.Center,
			Padding = new Thickness(15, 0),
			FontSize = 14
		};
		// OneTime reads DateText once, when the binding context is set; later changes to it do not
		// update the label.
		label.SetBinding(Label.TextProperty, nameof(DateSelectSubViewModel.DateText), BindingMode.OneTime);
		return new ViewCell
		{
			View = new Grid { Children = { new Image { Aspect = Aspect.Fill, Source = ImageSource.FromFile("lhsmenuitembg") }, label } }
		};
	}

	/// <summary>
	/// The title scrolls the list back to the first row.
	/// </summary>
	private void titleLabel_Clicked(object sender, EventArgs e)
	{
		// ScrollTo needs a first item, so an empty collection skips the scroll.
		if (ViewModel.GameCollection.Count > 0)
			gameListView.ScrollTo(ViewModel.GameCollection[0], ScrollToPosition.Start, true);
	}

	private void Date_Clicked(object sender, EventArgs e)
	{
		ViewModel.DateSelectCommand.Execute(null);
	}

	/// <summary>
	/// Date headers are not games, so a tap on one does nothing.
	/// </summary>
	private void gameListView_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
	{
		// Items that are not GameCoreSubViewModel are ignored as well.
		if (e.DataItem is GameCoreSubViewModel row && row.RowType != GameCoreRowType.DateHeader)
			ViewModel.OnGameSelectedItemTapped(row);
	}

	private void ListView_Loaded(object sender, EventArgs e)
	{
		// Only logs; no page or view model state changes.
		Shared.DD.DL("Game list loaded");
	}
}
