using System.Linq;

namespace LANBELIO.MAUI.Platform.Core.ViewModels {
    
    
    /// <summary>
    /// FavouriteChannelsViewModel
    /// </summary>
    public class FavouriteChannelsViewModel : LANBELIO.MAUI.Platform.Core.ViewModels.FavouriteBaseModel {
        
        private readonly LANBELIO.MAUI.Platform.Core.Managers.ChannelManager _manager;
        
        public System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel> FavCollection {
            get {
                return this._FavCollection;
            }
            set {
                if (object.Equals(this._FavCollection, value)) {
                    return;
                }
                this._FavCollection = value;
                this.RaisePropertyChanged("FavCollection");
            }
        }
        
        private System.Timers.Timer _searchTimer = new System.Timers.Timer();
        
        private string _searchString = "";
        
        private string _lastSearchString = "";
        
        private System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel> _FavCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>();
        
        public FavouriteChannelsViewModel(LANBELIO.MAUI.Platform.Core.Managers.ChannelManager manager) {
            this.Title = "Favourite Channels";
            this._manager = manager;
            // register event handler
            _searchTimer.Elapsed += OnTimedEvent;
            _searchTimer.Interval = 500;
            _searchTimer.AutoReset = false;
            _searchTimer.Enabled = false;
        }
        
        private async void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e) {
            await this.Refresh();
        }
        
        public System.Windows.Input.ICommand ToggleFavourites {
            get {
                return new Microsoft.Maui.Controls.Command(async () => {
                            this.favsOnly = !this.favsOnly;
                            this.RefreshFavToggle();
                            await this.Refresh();});
            }
        }
        
        public System.Windows.Input.ICommand SearchCommand {
            get {
                return new Microsoft.Maui.Controls.Command<string>((str) => {
                        this._searchString = str;
                        this._searchTimer.Enabled = true;
                        this._searchTimer.Stop();
                        LANBELIO.MAUI.Platform.Core.Shared.DD.DL($@"Filter by {str}");
                        if ((this._searchString != this._lastSearchString)) {
                            this._searchTimer.Start();
                            this._lastSearchString = this._searchString;
                        }
                        });
            }
        }
        
        public async void ItemTapped(LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel FavouriteSelectedItem) {
            if ((FavouriteSelectedItem == null)) {
                return;
            }
            LANBELIO.MAUI.Platform.Core.Shared.DD.DL($"{FavouriteSelectedItem.Id} {FavouriteSelectedItem.Name}");
            var update = await _manager.GetItem((x => x.ID == FavouriteSelectedItem.Id));
            update.Favourite = !update.Favourite;
            await _manager.SaveItemAsync(update);
            FavouriteSelectedItem.Selected = update.Favourite;
        }
        
        public override async void Init(object initData) {
            base.Init(initData);
            this.RefreshFavToggle();
            await this.Refresh();
        }
        
        private async System.Threading.Tasks.Task Refresh() {
            var channels = await _manager.GetChannelsFilter(this.favsOnly);
            var tempCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>();
            if ((this._searchString != "")) {
                channels = channels.Where(x => x.Name.ToLower().Contains(this._searchString.ToLower())).ToList();
            }
            foreach (var item in channels) {
                tempCollection.Add(new LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel() {
                            Id = item.ID,
                            Name = item.Name,
                            Selected = item.Favourite,
                });
            }
            this.FavCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>(tempCollection);
        }
    }
    
    /// <summary>
    /// FavouriteCompsViewModel
    /// </summary>
    public class FavouriteCompsViewModel : LANBELIO.MAUI.Platform.Core.ViewModels.FavouriteBaseModel {
        
        private readonly LANBELIO.MAUI.Platform.Core.Managers.CompetitionManager _manager;
        
        private readonly LANBELIO.MAUI.Platform.Core.Managers.SportManager _sportManager;
        
        public System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel> FavCollection {
            get {
                return this._FavCollection;
            }
            set {
                if (object.Equals(this._FavCollection, value)) {
                    return;
                }
                this._FavCollection = value;
                this.RaisePropertyChanged("FavCollection");
            }
        }
        
        private System.Timers.Timer _searchTimer = new System.Timers.Timer();
        
        private string _searchString = "";
        
        private string _lastSearchString = "";
        
        private System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel> _FavCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>();
        
        public FavouriteCompsViewModel(LANBELIO.MAUI.Platform.Core.Managers.CompetitionManager manager, LANBELIO.MAUI.Platform.Core.Managers.SportManager sportManager) {
            this.Title = "Favourite Competitions";
            this._manager = manager;
            this._sportManager = sportManager;
            // register event handler
            _searchTimer.Elapsed += OnTimedEvent;
            _searchTimer.Interval = 500;
            _searchTimer.AutoReset = false;
            _searchTimer.Enabled = false;
        }
        
        private async void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e) {
            await this.Refresh();
        }
        
        public System.Windows.Input.ICommand ToggleFavourites {
            get {
                return new Microsoft.Maui.Controls.Command(async () => {
                            this.favsOnly = !this.favsOnly;
                            this.RefreshFavToggle();
                            await this.Refresh();});
            }
        }
        
        public System.Windows.Input.ICommand SearchCommand {
            get {
                return new Microsoft.Maui.Controls.Command<string>((str) => {
                        this._searchString = str;
                        this._searchTimer.Enabled = true;
                        this._searchTimer.Stop();
                        LANBELIO.MAUI.Platform.Core.Shared.DD.DL($@"Filter by {str}");
                        if ((this._searchString != this._lastSearchString)) {
                            this._searchTimer.Start();
                            this._lastSearchString = this._searchString;
                        }
                        });
            }
        }
        
        public async void ItemTapped(LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel FavouriteSelectedItem) {
            if ((FavouriteSelectedItem == null)) {
                return;
            }
            var update = await _manager.GetItem((x => x.ID == FavouriteSelectedItem.Id));
            update.Favourite = !update.Favourite;
            await _manager.SaveItemAsync(update);
            FavouriteSelectedItem.Selected = update.Favourite;
        }
        
        public override async void Init(object initData) {
            base.Init(initData);
            this.RefreshFavToggle();
            await this.Refresh();
        }
        
        private async System.Threading.Tasks.Task Refresh() {
            var comps = await this._manager.GetCompetitionsFilter(this.favsOnly);
            var tempCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>();
            if ((this._searchString != "")) {
                comps = comps.Where(x => x.Name.ToLower().Contains(this._searchString.ToLower())).ToList();
            }
            foreach (var item in comps) {
                tempCollection.Add(new LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel() {
                            Id = item.ID,
                            Name = item.Name,
                            Image = _sportManager.GetSportData(item.SportId).ListingHorizPath,
                            Selected = item.Favourite,
                });
            }
            this.FavCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>(tempCollection);
        }
    }
    
    /// <summary>
    /// FavouriteSportsViewModel
    /// </summary>
    public class FavouriteSportsViewModel : LANBELIO.MAUI.Platform.Core.ViewModels.FavouriteBaseModel {
        
        private readonly LANBELIO.MAUI.Platform.Core.Managers.SportManager _manager;
        
        public System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel> FavCollection {
            get {
                return this._FavCollection;
            }
            set {
                if (object.Equals(this._FavCollection, value)) {
                    return;
                }
                this._FavCollection = value;
                this.RaisePropertyChanged("FavCollection");
            }
        }
        
        private System.Timers.Timer _searchTimer = new System.Timers.Timer();
        
        private string _searchString = "";
        
        private string _lastSearchString = "";
        
        private System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel> _FavCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>();
        
        public FavouriteSportsViewModel(LANBELIO.MAUI.Platform.Core.Managers.SportManager sportManager) {
            this.Title = "Favourite Sports";
            this._manager = sportManager;
            // register event handler
            _searchTimer.Elapsed += OnTimedEvent;
            _searchTimer.Interval = 500;
            _searchTimer.AutoReset = false;
            _searchTimer.Enabled = false;
        }
        
        private async void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e) {
            await this.Refresh();
        }
        
        public System.Windows.Input.ICommand ToggleFavourites {
            get {
                return new Microsoft.Maui.Controls.Command(async () => {
                            this.favsOnly = !this.favsOnly;
                            this.RefreshFavToggle();
                            await this.Refresh();});
            }
        }
        
        public System.Windows.Input.ICommand SearchCommand {
            get {
                return new Microsoft.Maui.Controls.Command<string>((str) => {
                        this._searchString = str;
                        this._searchTimer.Enabled = true;
                        this._searchTimer.Stop();
                        LANBELIO.MAUI.Platform.Core.Shared.DD.DL($@"Filter by {str}");
                        if ((this._searchString != this._lastSearchString)) {
                            this._searchTimer.Start();
                            this._lastSearchString = this._searchString;
                        }
                        });
            }
        }
        
        public async void ItemTapped(LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel FavouriteSelectedItem) {
            if ((FavouriteSelectedItem == null)) {
                return;
            }
            LANBELIO.MAUI.Platform.Core.Shared.DD.DL($"{FavouriteSelectedItem.Id} {FavouriteSelectedItem.Name}");
            var update = await _manager.GetItem((x => x.ID == FavouriteSelectedItem.Id));
            update.Favourite = !update.Favourite;
            await _manager.SaveItemAsync(update);
            FavouriteSelectedItem.Selected = update.Favourite;
        }
        
        public override async void Init(object initData) {
            base.Init(initData);
            this.RefreshFavToggle();
            await this.Refresh();
        }
        
        private async System.Threading.Tasks.Task Refresh() {
            var sports = await this._manager.GetFavouriteSports(this.favsOnly);
            var tempCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>();
            if ((this._searchString != "")) {
                sports = sports.Where(x => x.Name.ToLower().Contains(this._searchString.ToLower())).ToList();
            }
            foreach (var item in sports) {
                if ((item.ID <= LANBELIO.MAUI.Platform.Core.Shared.AppInfo.Current.MaxSportId)) {
                    tempCollection.Add(new LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel() {
                                Id = item.ID,
                                Name = item.Name,
                                Selected = item.Favourite,
                                InnerImage = _manager.GetSportData(item.ID).ListingVertPath,
                    });
                }
            }
            this.FavCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>(tempCollection);
        }
    }
    
    /// <summary>
    /// FavouriteTeamsViewModel
    /// </summary>
    public class FavouriteTeamsViewModel : LANBELIO.MAUI.Platform.Core.ViewModels.FavouriteBaseModel {
        
        private readonly LANBELIO.MAUI.Platform.Core.Managers.TeamManager _manager;
        
        private readonly LANBELIO.MAUI.Platform.Core.Managers.SportManager _sportManager;
        
        public System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel> FavCollection {
            get {
                return this._FavCollection;
            }
            set {
                if (object.Equals(this._FavCollection, value)) {
                    return;
                }
                this._FavCollection = value;
                this.RaisePropertyChanged("FavCollection");
            }
        }
        
        private System.Timers.Timer _searchTimer = new System.Timers.Timer();
        
        private string _searchString = "";
        
        private string _lastSearchString = "";
        
        private System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel> _FavCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>();
        
        public FavouriteTeamsViewModel(LANBELIO.MAUI.Platform.Core.Managers.TeamManager teamManager, LANBELIO.MAUI.Platform.Core.Managers.SportManager sportManager) {
            this.Title = "Favourite Teams";
            this._manager = teamManager;
            this._sportManager = sportManager;
            // register event handler
            _searchTimer.Elapsed += OnTimedEvent;
            _searchTimer.Interval = 500;
            _searchTimer.AutoReset = false;
            _searchTimer.Enabled = false;
        }
        
        private async void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e) {
            await this.Refresh();
        }
        
        public System.Windows.Input.ICommand ToggleFavourites {
            get {
                return new Microsoft.Maui.Controls.Command(async () => {
                            this.favsOnly = !this.favsOnly;
                            this.RefreshFavToggle();
                            await this.Refresh();});
            }
        }
        
        public System.Windows.Input.ICommand SearchCommand {
            get {
                return new Microsoft.Maui.Controls.Command<string>((str) => {
                        this._searchString = str;
                        this._searchTimer.Enabled = true;
                        this._searchTimer.Stop();
                        LANBELIO.MAUI.Platform.Core.Shared.DD.DL($@"Filter by {str}");
                        if ((this._searchString != this._lastSearchString)) {
                            this._searchTimer.Start();
                            this._lastSearchString = this._searchString;
                        }
                        });
            }
        }
        
        public async void ItemTapped(LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel FavouriteSelectedItem) {
            if ((FavouriteSelectedItem == null)) {
                return;
            }
            LANBELIO.MAUI.Platform.Core.Shared.DD.DL($"{FavouriteSelectedItem.Id} {FavouriteSelectedItem.Name}");
            var update = await this._manager.GetItem((x => x.ID == FavouriteSelectedItem.Id));
            update.Favourite = !update.Favourite;
            await _manager.SaveItemAsync(update);
            LANBELIO.MAUI.Platform.Core.Shared.DD.DL($"{FavouriteSelectedItem.Id} {FavouriteSelectedItem.Name} {update.Favourite}");
            FavouriteSelectedItem.Selected = update.Favourite;
        }
        
        public override async void Init(object initData) {
            base.Init(initData);
            this.RefreshFavToggle();
            await this.Refresh();
        }
        
        private async System.Threading.Tasks.Task Refresh() {
            if ((this.favsOnly == false)) {
                this.ShowIsBusy("Loading Teams", null, 2000, 0);
            }
            var teams = await this._manager.GetTeamsFilterAsync(this.favsOnly);
            var tempCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>();
            if ((this._searchString != "")) {
                teams = teams.Where(c => c.Name.ToLower().Contains(this._searchString.ToLower())).ToList();
            }
            int x = 0;
            foreach (var item in teams) {
                float progress = ((float)(x) / (float)(teams.Count));
                if (((this.favsOnly == false) 
                            && ((x % 100) == 0))) {
                    await System.Threading.Tasks.Task.Delay(5);
                    this.SetIsBusyProgress(progress);
                }
                tempCollection.Add(new LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel() {
                            Id = item.ID,
                            Name = item.Name,
                            Selected = item.Favourite,
                            Image = _sportManager.GetSportData(item.SportId).ListingHorizPath,
                });
                x = (x + 1);
            }
            this.FavCollection = new System.Collections.ObjectModel.ObservableCollection<LANBELIO.MAUI.Platform.Core.SubViewModels.FavouriteSubViewModel>(tempCollection);
            if ((this.favsOnly == false)) {
                this.HideIsBusy(true);
            }
        }
    }
    
    /// <summary>
    /// FlyoutCoreViewModel
    /// </summary>
    public class FlyoutCoreViewModel : FreshMvvm.Maui.FreshBasePageModel {
        
        public FlyoutCoreViewModel() {
        }
    }
    
    /// <summary>
    /// FlyoutMenuViewModel
    /// </summary>
    public class FlyoutMenuViewModel : FreshMvvm.Maui.FreshBasePageModel {
        
        private readonly LANBELIO.MAUI.Platform.Core.Services.SharedStateService _sharedStateService;
        
        public FlyoutMenuViewModel(LANBELIO.MAUI.Platform.Core.Services.SharedStateService sharedStateService) {
            this._sharedStateService = sharedStateService;
        }
        
        public System.Windows.Input.ICommand MenuCommand {
            get {
                return new Microsoft.Maui.Controls.Command<string>((commandname) => {
                        LANBELIO.MAUI.Platform.Core.Shared.DD.DL(("Pressed " + commandname));
                        if ((this._sharedStateService.LastCommand == commandname)) {
                            LANBELIO.MAUI.Platform.Core.Shared.DD.DL(("Show Only " + commandname));
                            ((LANBELIO.MAUI.Platform.Core.Shared.LanbelioNavigationContainer)(base.CurrentNavigationService)).MenuPresented(false);
                            return;
                        }
                        switch (commandname) {
                            case "whatson":
                                base.CoreMethods.SwitchSelectedRootPageModel<MainViewModel>();
                                break;
                            case "watching":
                                base.CoreMethods.SwitchSelectedRootPageModel<GameWatchViewModel>();
                                break;
                            case "favteam":
                                base.CoreMethods.SwitchSelectedRootPageModel<FavouriteTeamsViewModel>();
                                break;
                            case "favcomp":
                                base.CoreMethods.SwitchSelectedRootPageModel<FavouriteCompsViewModel>();
                                break;
                            case "favsport":
                                base.CoreMethods.SwitchSelectedRootPageModel<FavouriteSportsViewModel>();
                                break;
                            case "favchannel":
                                base.CoreMethods.SwitchSelectedRootPageModel<FavouriteChannelsViewModel>();
                                break;
                            case "aboutus":
                                base.CoreMethods.SwitchSelectedRootPageModel<AboutUsViewModel>();
                                break;
                            case "settings":
                                base.CoreMethods.SwitchSelectedRootPageModel<SettingsViewModel>();
                                break;
                            case "terms":
                                base.CoreMethods.SwitchSelectedRootPageModel<TermsViewModel>();
                                break;
                            case "login":
                                base.CoreMethods.SwitchSelectedRootPageModel<LoginViewModel>();
                                break;
                        }
                        this._sharedStateService.LastCommand = commandname;});
            }
        }
    }
    
    /// <summary>
    /// GameCoreDataTemplateSelector
    /// </summary>
    public class GameCoreDataTemplateSelector : Microsoft.Maui.Controls.DataTemplateSelector {
        
        public Microsoft.Maui.Controls.DataTemplate DateHeader {
            get;
            set;
        }
        
        public Microsoft.Maui.Controls.DataTemplate CoreRow {
            get;
            set;
        }
        
        public Microsoft.Maui.Controls.DataTemplate CoreRow2 {
            get;
            set;
        }
        
        public Microsoft.Maui.Controls.DataTemplate CoreRowLocked {
            get;
            set;
        }
        
        public GameCoreDataTemplateSelector() {
        }
        
        protected override Microsoft.Maui.Controls.DataTemplate OnSelectTemplate(object item, Microsoft.Maui.Controls.BindableObject container) {
            var model = (LANBELIO.MAUI.Platform.Core.SubViewModels.GameCoreSubViewModel)(item);
            switch (model.RowType) {
                case LANBELIO.MAUI.Platform.Core.SubViewModels.GameCoreRowType.Game:
                    if ((LANBELIO.MAUI.Platform.Core.Shared.AppInfo.Current.CurrentGameCoreRowStyle == 0)) {
                        return CoreRow;
                    }
                    else {
                        return CoreRow2;
                    }
                case LANBELIO.MAUI.Platform.Core.SubViewModels.GameCoreRowType.DateHeader:
                    return DateHeader;
                case LANBELIO.MAUI.Platform.Core.SubViewModels.GameCoreRowType.GameLocked:
                    return CoreRowLocked;
                default:
                    throw new System.ArgumentOutOfRangeException("RowType");
            }
        }
    }
}
