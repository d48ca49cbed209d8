using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using LANBELIO.MAUI.Platform.Core.Controls;
using LANBELIO.MAUI.Platform.Core.ViewModels;

namespace LANBELIO.MAUI.Platform.Core.Pages {
    public partial class MainPage : ContentPage {

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        [MemberNotNull("titleLabel")]
        [MemberNotNull("gameListView")]
        [MemberNotNull("GameFiltersGrid")]
        [MemberNotNull("sportSelectGrid")]
        [MemberNotNull("dateSelectGrid")]
        [MemberNotNull("isBusyContentView")]
        private void InitializeComponent() {
            titleLabel = new Button();
            gameListView = new global::Syncfusion.Maui.ListView.SfListView();
            GameFiltersGrid = new Grid();
            sportSelectGrid = new Grid();
            dateSelectGrid = new Grid();
            isBusyContentView = new IsBusyContentView();

            SetValue(Page.TitleProperty, "What's On");
            SetValue(global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, false);
            SetValue(VisualElement.BackgroundColorProperty, new Color(0f, 0.41960785f, 0f, 1f));
            SetValue(NavigationPage.IconColorProperty, Colors.White);

            // Navigation bar title view
            var titleGrid = new Grid();
            titleGrid.SetValue(View.MarginProperty, new Thickness(0));
            titleGrid.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);

            titleLabel.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);
            titleLabel.Clicked += titleLabel_Clicked;
            titleLabel.SetValue(Button.FontSizeProperty, 16d);
            titleLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Fill);
            titleLabel.SetBinding(Button.TextProperty, "Title");
            titleLabel.SetValue(Button.TextColorProperty, Colors.White);
            titleLabel.SetValue(VisualElement.TranslationXProperty, -30d);
            titleLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            titleGrid.Add(titleLabel);

            var dateButton = new ImageButton();
            dateButton.SetValue(View.MarginProperty, new Thickness(0, 0, 10, 0));
            dateButton.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);
            dateButton.Clicked += Date_Clicked;
            dateButton.SetValue(VisualElement.HeightRequestProperty, 35d);
            dateButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            dateButton.SetBinding(ImageButton.SourceProperty, "DateSelectImage");
            dateButton.SetValue(VisualElement.WidthRequestProperty, 35d);
            titleGrid.Add(dateButton);
            SetValue(NavigationPage.TitleViewProperty, titleGrid);

            // Row templates
            var coreRowTemplate = new DataTemplate(LoadCoreRowTemplate);
            Resources.Add("CoreRow", coreRowTemplate);
            var coreRow2Template = new DataTemplate(LoadCoreRow2Template);
            Resources.Add("CoreRow2", coreRow2Template);
            var dateHeaderTemplate = new DataTemplate(LoadDateHeaderTemplate);
            Resources.Add("DateHeader", dateHeaderTemplate);
            var coreRowLockedTemplate = new DataTemplate(LoadCoreRowLockedTemplate);
            Resources.Add("CoreRowLocked", coreRowLockedTemplate);

            var gameCoreSelector = new GameCoreDataTemplateSelector();
            gameCoreSelector.CoreRow = coreRowTemplate;
            gameCoreSelector.CoreRow2 = coreRow2Template;
            gameCoreSelector.CoreRowLocked = coreRowLockedTemplate;
            gameCoreSelector.DateHeader = dateHeaderTemplate;
            Resources.Add("GameCoreSelector", gameCoreSelector);

            // Page content
            var rootGrid = new Grid();
            rootGrid.SetValue(View.MarginProperty, new Thickness(0));
            rootGrid.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(0));
            rootGrid.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);
            rootGrid.Add(new BackgroundImage());

            var refreshView = new RefreshView();
            refreshView.SetValue(Grid.RowSpanProperty, 2);
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");

            gameListView.SetValue(Grid.RowSpanProperty, 3);
            gameListView.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);
            gameListView.ItemTapped += gameListView_ItemTapped;
            gameListView.ItemTemplate = (DataTemplate)Resources["GameCoreSelector"];
            gameListView.SetBinding(global::Syncfusion.Maui.ListView.SfListView.ItemsSourceProperty, "GameCollection");
            gameListView.Loaded += ListView_Loaded;
            gameListView.SetBinding(global::Syncfusion.Maui.ListView.SfListView.SelectedItemProperty, "GameSelectedItem");
            gameListView.SetValue(View.VerticalOptionsProperty, LayoutOptions.Fill);
            refreshView.SetValue(ContentView.ContentProperty, gameListView);
            rootGrid.Add(refreshView);

            // Filter bar
            GameFiltersGrid.SetValue(View.MarginProperty, new Thickness(0));
            GameFiltersGrid.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(18, 8, 18, 8));
            GameFiltersGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "LanbelioGreen");
            GameFiltersGrid.SetValue(VisualElement.HeightRequestProperty, 50d);
            GameFiltersGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);

            var filterButtons = new HorizontalStackLayout();
            filterButtons.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
            filterButtons.Add(CreateFilterButton("1", "TeamFilterImage"));
            filterButtons.Add(CreateFilterButton("2", "CompFilterImage"));
            filterButtons.Add(CreateFilterButton("3", "ChannelFilterImage"));
            filterButtons.Add(CreateFilterButton("4", "SportFilterImage"));
            GameFiltersGrid.Add(filterButtons);

            var sportButtonLayout = new HorizontalStackLayout();
            sportButtonLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            sportButtonLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
            var sportSelectButton = new ImageButton();
            sportSelectButton.SetValue(View.MarginProperty, new Thickness(5, 0, 5, 8));
            sportSelectButton.SetBinding(ImageButton.CommandProperty, "SportsSelectCommand");
            sportSelectButton.SetValue(VisualElement.HeightRequestProperty, 30d);
            sportSelectButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            sportSelectButton.SetValue(VisualElement.ScaleProperty, 1.5d);
            sportSelectButton.SetBinding(ImageButton.SourceProperty, "SelectedSportImage");
            sportSelectButton.SetValue(VisualElement.WidthRequestProperty, 30d);
            sportButtonLayout.Add(sportSelectButton);
            GameFiltersGrid.Add(sportButtonLayout);
            rootGrid.Add(GameFiltersGrid);

            // Sport selection popup
            sportSelectGrid.SetValue(VisualElement.ZIndexProperty, 1000);
            sportSelectGrid.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            sportSelectGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSportSelectVisible");
            sportSelectGrid.SetBinding(VisualElement.OpacityProperty, "SportSelectAnimationSubViewModel.CurrentOpacity");
            sportSelectGrid.SetValue(VisualElement.TranslationYProperty, -50d);
            sportSelectGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
            sportSelectGrid.SetValue(VisualElement.WidthRequestProperty, 200d);

            var sportListGrid = new Grid();
            sportListGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            sportListGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            sportListGrid.Add(CreateMenuHeader("SPORTS"));

            var sportListView = new ListView(ListViewCachingStrategy.RecycleElement);
            sportListView.SetValue(Grid.RowProperty, 1);
            sportListView.SetValue(VisualElement.BackgroundColorProperty, Colors.Black);
            sportListView.SetValue(ListView.HasUnevenRowsProperty, true);
            sportListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("SportCollection", BindingMode.OneTime));
            sportListView.SetValue(ListView.RowHeightProperty, 35);
            sportListView.SetBinding(ListView.SelectedItemProperty, "SportsSelectedItem");
            sportListView.SetValue(ListView.SeparatorColorProperty, Colors.Transparent);
            sportListView.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.None);
            sportListView.SetValue(View.VerticalOptionsProperty, LayoutOptions.Fill);
            sportListView.SetValue(ItemsView<Cell>.ItemTemplateProperty, new DataTemplate(LoadSportItemTemplate));
            sportListGrid.Add(sportListView);
            sportSelectGrid.Add(sportListGrid);
            rootGrid.Add(sportSelectGrid);

            // Date range popup
            dateSelectGrid.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 100));
            dateSelectGrid.SetValue(VisualElement.ZIndexProperty, 1200);
            dateSelectGrid.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            dateSelectGrid.SetBinding(VisualElement.IsVisibleProperty, "IsDateSelectVisible");
            dateSelectGrid.SetBinding(VisualElement.OpacityProperty, "DateSelectAnimationSubViewModel.CurrentOpacity");
            dateSelectGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            dateSelectGrid.SetValue(VisualElement.WidthRequestProperty, 250d);
            dateSelectGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            dateSelectGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            dateSelectGrid.Add(CreateMenuHeader("DATE RANGE"));

            var dateListView = new ListView(ListViewCachingStrategy.RecycleElement);
            dateListView.SetValue(Grid.RowProperty, 1);
            dateListView.SetValue(ListView.HasUnevenRowsProperty, true);
            dateListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "DateSelectCollection");
            dateListView.SetValue(ListView.RowHeightProperty, 35);
            dateListView.SetBinding(ListView.SelectedItemProperty, "DateSelectedItem");
            dateListView.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.None);
            dateListView.SetValue(View.VerticalOptionsProperty, LayoutOptions.Fill);
            dateListView.SetValue(ItemsView<Cell>.ItemTemplateProperty, new DataTemplate(LoadDateItemTemplate));
            dateSelectGrid.Add(dateListView);
            rootGrid.Add(dateSelectGrid);

            // Empty states
            var filterView = new FilterView();
            filterView.SetValue(View.MarginProperty, new Thickness(10, 30, 10, 60));
            filterView.SetBinding(VisualElement.IsVisibleProperty, "NoResultsFilterVisible");
            rootGrid.Add(filterView);

            var noDataView = new NoDataView();
            noDataView.SetValue(View.MarginProperty, new Thickness(10, 30, 10, 60));
            noDataView.SetBinding(VisualElement.IsVisibleProperty, "NoDataVisible");
            rootGrid.Add(noDataView);

            // Prompts
            var firstSyncLayout = new StackLayout();
            firstSyncLayout.SetBinding(VisualElement.IsVisibleProperty, "FirstShowSyncFormVisible");
            firstSyncLayout.Add(new FirstSync());
            rootGrid.Add(firstSyncLayout);

            var firstShowAdsLayout = new StackLayout();
            firstShowAdsLayout.SetBinding(VisualElement.IsVisibleProperty, "FirstShowAdsFormVisible");
            firstShowAdsLayout.Add(new FirstShowAds());
            rootGrid.Add(firstShowAdsLayout);

            var subscribeLayout = new StackLayout();
            subscribeLayout.SetBinding(VisualElement.IsVisibleProperty, "StatsShowSubs");
            subscribeLayout.Add(new SubscribeUpsellCoffee());
            rootGrid.Add(subscribeLayout);

            var reviewLayout = new StackLayout();
            reviewLayout.SetBinding(VisualElement.IsVisibleProperty, "StatsShowReview");
            reviewLayout.Add(new Review());
            rootGrid.Add(reviewLayout);

            // Busy indicator
            isBusyContentView.SetValue(Grid.RowSpanProperty, 2);
            isBusyContentView.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            isBusyContentView.SetBinding(IsBusyContentView.MinDisplayDurationProperty, "IsBusyMinShownDuration");
            isBusyContentView.SetBinding(IsBusyContentView.ModeProperty, "IsBusyMode");
            isBusyContentView.SetValue(IsBusyContentView.SpinSpeedProperty, 1000);
            rootGrid.Add(isBusyContentView);

            SetValue(ContentPage.ContentProperty, rootGrid);
        }

        private static ImageButton CreateFilterButton(string commandParameter, string imagePath) {
            var button = new ImageButton();
            button.SetValue(View.MarginProperty, new Thickness(5, 0, 5, 8));
            button.SetBinding(ImageButton.CommandProperty, new Binding("SportsFilterCommand", BindingMode.OneTime));
            button.SetValue(ImageButton.CommandParameterProperty, commandParameter);
            button.SetValue(VisualElement.HeightRequestProperty, 35d);
            button.SetValue(VisualElement.ScaleProperty, 1.5d);
            button.SetBinding(ImageButton.SourceProperty, imagePath);
            button.SetValue(VisualElement.WidthRequestProperty, 35d);
            return button;
        }

        private static Grid CreateMenuHeader(string text) {
            var headerGrid = new Grid();
            headerGrid.SetValue(Grid.RowProperty, 0);

            var headerImage = new Image();
            headerImage.SetValue(Image.AspectProperty, Aspect.Fill);
            headerImage.SetValue(Image.SourceProperty, ImageSource.FromFile("lhsmenuheaderbg"));
            headerGrid.Add(headerImage);

            var headerLabel = new Label();
            headerLabel.SetValue(Label.PaddingProperty, new Thickness(15, 5, 5, 5));
            headerLabel.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);
            headerLabel.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
            headerLabel.SetValue(Label.FontSizeProperty, 14d);
            headerLabel.SetValue(Label.TextProperty, text);
            headerLabel.SetValue(Label.TextColorProperty, Colors.White);
            headerGrid.Add(headerLabel);
            return headerGrid;
        }
    }
}
