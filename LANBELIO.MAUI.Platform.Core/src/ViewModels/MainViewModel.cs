/*
 * Drives the main fixtures screen: it loads the saved settings, syncs ad settings, lockdown
 * information and game data, then rebuilds the game rows, the sport picker and the date picker
 * from a filtered local query. Nearly every user action ends in Refresh. That includes
 * favourite-filter toggles, sport or date choices, pull-to-refresh, the first-sync button and a
 * finished rewarded ad. Refresh re-reads the settings row, rebuilds _gameFilter from it and from
 * the current selections, and then runs the sync, query and parse steps in a fixed order. The
 * _setting object is state shared with the commands: Refresh loads it, and the commands change and
 * save it, so they depend on a settings load having run first. Tapping a locked row leads either
 * to the subscribe page or to a rewarded advert whose earned seconds unlock rows, and the ads
 * service's timeout event triggers another refresh once that time has run out.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Input;
using Android.Content;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using LANBELIO.MAUI.Platform.Core.Animations;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using LANBELIO.MAUI.Shared.Models;
using static LANBELIO.MAUI.Platform.Core.Managers.SportManager;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;
// ReSharper disable InconsistentNaming

namespace LANBELIO.MAUI.Platform.Core.ViewModels
{
    /// <summary>
    /// Implements IGameCommandHandler, whose entry points OnViewAdCommand and OnSubscribeCommand
    /// both route a row through ProcessRowSelected. ParseGames passes this instance to
    /// GameCoreRows.Build, so the built rows can call back into it.
    /// </summary>
    public class MainViewModel : BaseViewModel, IGameCommandHandler
    {
        /// <summary>
        /// Seconds after which SyncGamesData cancels the game sync through its token; 300 seconds
        /// is five minutes.
        /// </summary>
        private readonly double _timeoutSecs = 300;

        /// <summary>
        /// Both pickers start at opacity 0, so they stay invisible until the toggle methods fade
        /// them in; the two sub view models are what the fade animations write opacity into.
        /// </summary>
        private ViewElementAnimationViewModel _sportSelectAnimationSubViewModel = new ViewElementAnimationViewModel {CurrentOpacity = 0};
        private ViewElementAnimationViewModel _dateSelectAnimationSubViewModel = new ViewElementAnimationViewModel {CurrentOpacity = 0};

        /// <summary>
        /// Each bindable property in this class follows the same pattern: the setter returns early
        /// when the new value equals the stored one, so bindings receive a change notification only
        /// on a real change and no redundant UI work is triggered.
        /// </summary>
        public ViewElementAnimationViewModel SportSelectAnimationSubViewModel
        {
            get => _sportSelectAnimationSubViewModel;
            set
            {
                if (Equals(_sportSelectAnimationSubViewModel, value))
                {
                    return;
                }

                _sportSelectAnimationSubViewModel = value;
                RaisePropertyChanged(nameof(SportSelectAnimationSubViewModel));
            }
        }

        public ViewElementAnimationViewModel DateSelectAnimationSubViewModel
        {
            get => _dateSelectAnimationSubViewModel;
            set
            {
                if (Equals(_dateSelectAnimationSubViewModel, value))
                {
                    return;
                }

                _dateSelectAnimationSubViewModel = value;
                RaisePropertyChanged(nameof(DateSelectAnimationSubViewModel));
            }
        }

        private readonly SportManager _sportManager;
        /// <summary>
        /// Replaced with a new instance by UpdateGameFilter on every refresh. RefreshDateIcon,
        /// RefreshSportFilter, UpdateNoResultsFilterView and the retry query in ParseGames all read
        /// whatever the latest refresh built.
        /// </summary>
        private GameFilter _gameFilter = new GameFilter();

        /// <summary>
        /// These collections are cleared and refilled in place by ParseGames, CreateSportLookup and
        /// DateSelectRefresh rather than replaced, so the bound lists keep the same instance and
        /// receive item-level change events.
        /// </summary>
        private ObservableCollection<GameCoreSubViewModel> _gameCollection = new();
        private ObservableCollection<SportSubViewModel> _sportCollection = new();
        private ObservableCollection<DateSelectSubViewModel> _dateSelectCollection = new();

        public ObservableCollection<GameCoreSubViewModel> GameCollection
        {
            get => _gameCollection;
            set
            {
                if (Equals(_gameCollection, value))
                {
                    return;
                }

                _gameCollection = value;
                RaisePropertyChanged(nameof(GameCollection));
            }
        }

        public ObservableCollection<SportSubViewModel> SportCollection
        {
            get => _sportCollection;
            set
            {
                if (Equals(_sportCollection, value))
                {
                    return;
                }

                _sportCollection = value;
                RaisePropertyChanged(nameof(SportCollection));
            }
        }

        public ObservableCollection<DateSelectSubViewModel> DateSelectCollection
        {
            get => _dateSelectCollection;
            set
            {
                if (Equals(_dateSelectCollection, value))
                {
                    return;
                }

                _dateSelectCollection = value;
                RaisePropertyChanged(nameof(DateSelectCollection));
            }
        }

        /// <summary>
        /// Set by Refresh when the upsell service asks for a subscription prompt;
        /// SubscribeNowCommand and SubscribeLaterCommand clear it again.
        /// </summary>
        public bool StatsShowSubs
        {
            get => _statsShowSubs;
            set
            {
                if (_statsShowSubs == value)
                {
                    return;
                }

                _statsShowSubs = value;
                RaisePropertyChanged(nameof(StatsShowSubs));
            }
        }

        /// <summary>
        /// Set by Refresh when the upsell service asks for a review prompt, which takes precedence
        /// over the subscription prompt; both review commands clear it.
        /// </summary>
        public bool StatsShowReview
        {
            get => _statsShowReview;
            set
            {
                if (_statsShowReview == value)
                {
                    return;
                }

                _statsShowReview = value;
                RaisePropertyChanged(nameof(StatsShowReview));
            }
        }

        /// <summary>
        /// Holds, as text, the refresh count returned by AddAppRefreshed, which Refresh calls once
        /// per completed refresh.
        /// </summary>
        public string StatsAppRefreshes
        {
            get => _statsAppRefreshes;
            set
            {
                if (_statsAppRefreshes == value)
                {
                    return;
                }

                _statsAppRefreshes = value;
                RaisePropertyChanged(nameof(StatsAppRefreshes));
            }
        }

        public string StatsGamesViewed
        {
            get => _statsGameViewed;
            set
            {
                if (_statsGameViewed == value)
                {
                    return;
                }

                _statsGameViewed = value;
                RaisePropertyChanged(nameof(StatsGamesViewed));
            }
        }

        public string StatsMinSaved
        {
            get => _statsMinsSaved;
            set
            {
                if (_statsMinsSaved == value)
                {
                    return;
                }

                _statsMinsSaved = value;
                RaisePropertyChanged(nameof(StatsMinSaved));
            }
        }

        public string StatsPoundsSaved
        {
            get => _statsPoundsSaved;
            set
            {
                if (_statsPoundsSaved == value)
                {
                    return;
                }

                _statsPoundsSaved = value;
                RaisePropertyChanged(nameof(StatsPoundsSaved));
            }
        }

        /// <summary>
        /// Flipped by ToggleSportSelectView before the fade starts, so the visibility value already
        /// reflects the target state while the opacity is still animating.
        /// </summary>
        public bool IsSportSelectVisible
        {
            get => _isSportSelectVisible;
            set
            {
                if (_isSportSelectVisible == value)
                {
                    return;
                }

                _isSportSelectVisible = value;
                RaisePropertyChanged(nameof(IsSportSelectVisible));
            }
        }

        /// <summary>
        /// Flipped by ToggleDateSelectView in the same way as the sport picker flag, before its
        /// fade starts.
        /// </summary>
        public bool IsDateSelectVisible
        {
            get => _isDateSelectVisible;
            set
            {
                if (_isDateSelectVisible == value)
                {
                    return;
                }

                _isDateSelectVisible = value;
                RaisePropertyChanged(nameof(IsDateSelectVisible));
            }
        }

        /// <summary>
        /// Reset to false near the start of every Refresh, then set again by ParseGames,
        /// UpdateNoResultsFilterView or the sync-timeout handler when nothing can be shown.
        /// </summary>
        public bool NoDataVisible
        {
            get => _noDataVisible;
            set
            {
                if (_noDataVisible == value)
                {
                    return;
                }

                _noDataVisible = value;
                RaisePropertyChanged(nameof(NoDataVisible));
            }
        }

        /// <summary>
        /// Shown when a locked row is tapped before the ads consent form has been recorded in the
        /// settings; FirstShowButtonCommand hides it and records that it was shown.
        /// </summary>
        public bool FirstShowAdsFormVisible
        {
            get => _firstShowAdsFormVisible;
            set
            {
                if (_firstShowAdsFormVisible == value)
                {
                    return;
                }

                _firstShowAdsFormVisible = value;
                RaisePropertyChanged(nameof(FirstShowAdsFormVisible));
            }
        }

        /// <summary>
        /// Shown by Init instead of refreshing when no sync has ever completed; FirstSyncCommand
        /// hides it once its forced refresh returns.
        /// </summary>
        public bool FirstShowSyncFormVisible
        {
            get => _firstShowSyncFormVisible;
            set
            {
                if (_firstShowSyncFormVisible == value)
                {
                    return;
                }

                _firstShowSyncFormVisible = value;
                RaisePropertyChanged(nameof(FirstShowSyncFormVisible));
            }
        }

        /// <summary>
        /// Set only when the game list is empty and at least one favourite or single-sport filter
        /// is active; the individual panels below say which filters are on.
        /// </summary>
        public bool NoResultsFilterVisible
        {
            get => _noResultsFilterVisible;
            set
            {
                if (_noResultsFilterVisible == value)
                {
                    return;
                }

                _noResultsFilterVisible = value;
                RaisePropertyChanged(nameof(NoResultsFilterVisible));
            }
        }

        public bool NoResultsSportFilterVisible
        {
            get => _noResultsSportFilterVisible;
            set
            {
                if (_noResultsSportFilterVisible == value)
                {
                    return;
                }

                _noResultsSportFilterVisible = value;
                RaisePropertyChanged(nameof(NoResultsSportFilterVisible));
            }
        }

        public bool NoResultsTeamFilterVisible
        {
            get => _noResultsTeamFilterVisible;
            set
            {
                if (_noResultsTeamFilterVisible == value)
                {
                    return;
                }

                _noResultsTeamFilterVisible = value;
                RaisePropertyChanged(nameof(NoResultsTeamFilterVisible));
            }
        }

        public bool NoResultsCompFilterVisible
        {
            get => _noResultsCompFilterVisible;
            set
            {
                if (_noResultsCompFilterVisible == value)
                {
                    return;
                }

                _noResultsCompFilterVisible = value;
                RaisePropertyChanged(nameof(NoResultsCompFilterVisible));
            }
        }

        public bool NoResultsDateFilterVisible
        {
            get => _noResultsDateFilterVisible;
            set
            {
                if (_noResultsDateFilterVisible == value)
                {
                    return;
                }

                _noResultsDateFilterVisible = value;
                RaisePropertyChanged(nameof(NoResultsDateFilterVisible));
            }
        }

        public bool NoResultsChannelFilterVisible
        {
            get => _noResultsChannelFilterVisible;
            set
            {
                if (_noResultsChannelFilterVisible == value)
                {
                    return;
                }

                _noResultsChannelFilterVisible = value;
                RaisePropertyChanged(nameof(NoResultsChannelFilterVisible));
            }
        }

        /// <summary>
        /// Cleared by UpdateNoResultsFilterView and then set to the selected sport's name or the
        /// favourite-sports label; it stays empty when neither applies.
        /// </summary>
        public string NoResultsSportFilterText
        {
            get => _noResultsSportFilterText;
            set
            {
                if (_noResultsSportFilterText == value)
                {
                    return;
                }

                _noResultsSportFilterText = value;
                RaisePropertyChanged(nameof(NoResultsSportFilterText));
            }
        }
        public string NoResultsSportFilterImage
        {
            get => _noResultsSportFilterImage;
            set
            {
                if (_noResultsSportFilterImage == value)
                {
                    return;
                }

                _noResultsSportFilterImage = value;
                RaisePropertyChanged(nameof(NoResultsSportFilterImage));
            }
        }
        /// <summary>
        /// Drives the pull-to-refresh indicator; RefreshCommand sets it around the awaited refresh.
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                {
                    return;
                }

                _isRefreshing = value;
                RaisePropertyChanged(nameof(IsRefreshing));
            }
        }
        public bool ChannelsVisible
        {
            get => _channelsVisible;
            set
            {
                if (_channelsVisible == value)
                {
                    return;
                }

                _channelsVisible = value;
                RaisePropertyChanged(nameof(ChannelsVisible));
            }
        }

        public double SportFilterOpacity
        {
            get => _sportFilterOpacity;
            set
            {
                if (_sportFilterOpacity == value)
                {
                    return;
                }

                _sportFilterOpacity = value;
                RaisePropertyChanged(nameof(SportFilterOpacity));
            }
        }
        /// <summary>
        /// Backed by _sportFilter. RefreshSportFilter sets this and the other three favourite icons
        /// to an on or off image name from the matching flag.
        /// </summary>
        public string SportFilterImage
        {
            get => _sportFilter;
            set
            {
                if (_sportFilter == value)
                {
                    return;
                }

                _sportFilter = value;
                RaisePropertyChanged(nameof(SportFilterImage));
            }
        }

        public string ChannelFilterImage
        {
            get => _channelFilter;
            set
            {
                if (_channelFilter == value)
                {
                    return;
                }

                _channelFilter = value;
                RaisePropertyChanged(nameof(ChannelFilterImage));
            }
        }
        public string CompFilterImage
        {
            get => _compFilter;
            set
            {
                if (_compFilter == value)
                {
                    return;
                }

                _compFilter = value;
                RaisePropertyChanged(nameof(CompFilterImage));
            }
        }
        public string TeamFilterImage
        {
            get => _teamFilter;
            set
            {
                if (_teamFilter == value)
                {
                    return;
                }

                _teamFilter = value;
                RaisePropertyChanged(nameof(TeamFilterImage));
            }
        }
        public string DateSelectImage
        {
            get => _dateSelectImage;
            set
            {
                if (_dateSelectImage == value)
                {
                    return;
                }

                _dateSelectImage = value;
                RaisePropertyChanged(nameof(DateSelectImage));
            }
        }
        /// <summary>
        /// The setter calls OnSportsSelectedItemChanged before raising the change. That handler is
        /// async void, so its picker fade, settings save and refresh continue after the setter has
        /// already returned.
        /// </summary>
        public SportSubViewModel SportsSelectedItem
        {
            get => _sportsSelectedItem;
            set
            {
                if (_sportsSelectedItem == value)
                {
                    return;
                }

                _sportsSelectedItem = value;
                OnSportsSelectedItemChanged();
                RaisePropertyChanged(nameof(SportsSelectedItem));
            }
        }

        /// <summary>
        /// As with the sport selection, the setter starts the async void OnDateSelectedItemChanged
        /// before notifying, and the refresh it triggers finishes later.
        /// </summary>
        public DateSelectSubViewModel DateSelectedItem
        {
            get => _dateSelectedItem;
            set
            {
                if (_dateSelectedItem == value)
                {
                    return;
                }

                _dateSelectedItem = value;
                OnDateSelectedItemChanged();
                RaisePropertyChanged(nameof(DateSelectedItem));
            }
        }

        /// <summary>
        /// Set both by the tap handler and by ProcessRowSelected, so the row reached through the ad
        /// and subscribe commands also becomes the selected item.
        /// </summary>
        public GameCoreSubViewModel GameSelectedItem
        {
            get => _gameSelectedItem;
            set
            {
                if (_gameSelectedItem == value)
                {
                    return;
                }

                _gameSelectedItem = value;
                RaisePropertyChanged(nameof(GameSelectedItem));
            }
        }

        public string SelectedSportImage
        {
            get => _selectedSportImage;
            set
            {
                if (_selectedSportImage == value)
                {
                    return;
                }

                _selectedSportImage = value;
                RaisePropertyChanged(nameof(SelectedSportImage));
            }
        }

        private readonly SyncManager _syncManager;
        private readonly GameManager _gameManager;
        private readonly TeamManager _teamManager;
        private readonly CompetitionManager _compManager;
        private readonly SettingManager _settingManager;
        private readonly ChannelManager _channelManager;

        private bool _statsShowSubs;
        private bool _statsShowReview;
        private string _statsAppRefreshes;
        private string _statsGameViewed;
        private string _statsMinsSaved;
        private string _statsPoundsSaved;

        private bool _isSportSelectVisible;
        private bool _isDateSelectVisible;
        private bool _noDataVisible;
        private bool _firstShowAdsFormVisible;
        private bool _firstShowSyncFormVisible;
        private bool _noResultsFilterVisible;
        private bool _noResultsSportFilterVisible;
        private bool _noResultsTeamFilterVisible;
        private bool _noResultsCompFilterVisible;
        private bool _noResultsDateFilterVisible;
        private bool _noResultsChannelFilterVisible;
        /// <summary>
        /// These defaults match the values UpdateNoResultsFilterView assigns when only the
        /// favourite-sports filter explains an empty list.
        /// </summary>
        private string _noResultsSportFilterText = "Favourite Sports";
        private string _noResultsSportFilterImage = "lhssport";
        private bool _isRefreshing;

        private bool _channelsVisible = false;

        private double _sportFilterOpacity;
        private string _sportFilter;
        private string _channelFilter;
        private string _compFilter;
        private string _teamFilter;
        private string _dateSelectImage;
        private SportSubViewModel _sportsSelectedItem;
        private DateSelectSubViewModel _dateSelectedItem;
        private GameCoreSubViewModel _gameSelectedItem;
        private readonly IDialogService _dialogService;
        private string _selectedSportImage;

        private AnimationHelper _animationHelper;
        /// <summary>
        /// Re-entry flag for Refresh; only the call that set it (tracked by the local started)
        /// clears it in the finally block.
        /// </summary>
        private bool _refreshing;
        /// <summary>
        /// Null until Refresh first loads the settings row. SportsFilterCommand,
        /// OnSportsSelectedItemChanged, ProcessRowSelected, FirstShowButtonCommand and
        /// DateSelectRefresh all read or write its members, so they need that load to have
        /// completed.
        /// </summary>
        private Setting _setting;
        private readonly AdsService _adsService;
        private readonly IErrorLogService _errorLogService;

        /// <summary>
        /// Blocks overlapping runs of SportsFilterCommand, so a second tap while a toggle is being
        /// saved and refreshed is ignored rather than toggling twice.
        /// </summary>
        private bool _isExecutingAction;
        /// <summary>
        /// True after a rewarded advert has earned time. OnAdsServiceTimeout and SubscribeEvents
        /// clear it, and each clearing is followed by a refresh that shows the timeout message.
        /// </summary>
        private bool _rewardViewOn;

        /// <summary>
        /// Mirrors the 1/0 integer columns of the settings row as booleans: Refresh loads them from
        /// _setting, and SportsFilterCommand toggles them and writes them back.
        /// </summary>
        public bool FavTeamFilterOn = false;
        public bool FavCompetitionFilterOn = false;
        public bool FavChannelFilterOn = false;
        public bool FavSportFilterOn = false;

        /// <summary>
        /// Starts from the cached Sbs flag in the settings; Refresh then rechecks it with the
        /// subscription service and feeds it into the locking decision in ParseGames.
        /// </summary>
        private bool _subscribed;
        private readonly SubscriptionService _subscriptionService;
        private readonly UpsellService _upsellService;
        private readonly GameChannelCache _gameChannelCache;
        /// <summary>
        /// Zero means no single sport is selected; UpdateGameFilter turns that into a Sportid of
        /// -99, which the other members treat as all sports.
        /// </summary>
        private int _selectedSportId;

        /// <summary>
        /// Only stores the injected services and creates the animation helper; no data is loaded
        /// until Init runs.
        /// </summary>
        public MainViewModel(
            SyncManager syncManager,
            GameManager gameManager,
            SportManager sportManager,
            TeamManager teamManager,
            CompetitionManager compManager,
            SettingManager settingManager,
            ChannelManager channelManager,
            GameChannelCache gameChannelCache,
            IDialogService dialogService,
            AdsService adsService,
            IErrorLogService errorLogService,            
            SubscriptionService subscriptionService,
            UpsellService upsellService
            )
        {

            Title = "What's On";

            _syncManager = syncManager;
            _gameManager = gameManager;
            _sportManager = sportManager;
            _teamManager = teamManager;
            _compManager = compManager;
            _settingManager = settingManager;
            _channelManager = channelManager;
            _gameChannelCache = gameChannelCache;
            _dialogService = dialogService;
            _adsService = adsService;
            _errorLogService = errorLogService;
            _subscriptionService = subscriptionService;
            _upsellService = upsellService;
            _animationHelper = new AnimationHelper();
        }

        /// <summary>
        /// Checks first whether the reward time ran out while the timeout handler was detached. If
        /// so, it clears the reward state and refreshes with the timeout message, and only then
        /// attaches the handler.
        /// </summary>
        public async void SubscribeEvents()
        {
            if (_adsService.AdTimeLeftSeconds <= 0)
            {
                if (_rewardViewOn)
                {
                    _rewardViewOn = false;
                    await Refresh(false, "Unlocked schedules reward has timed out.");
                }
            }

            _adsService.RewardTimeoutOccurred += OnAdsServiceTimeout;

        }

        /// <summary>
        /// Pairs with SubscribeEvents; an event accepts the same handler more than once, so every
        /// subscribe needs a matching unsubscribe or the timeout would trigger several refreshes.
        /// </summary>
        public void UnsubscribeEvents()
        {
            _adsService.RewardTimeoutOccurred -= OnAdsServiceTimeout;
        }

        /// <summary>
        /// Raised by the ads service when the earned time expires; the refresh rebuilds the rows
        /// with unlocked now false, so rows past the lockdown days are locked again.
        /// </summary>
        private async void OnAdsServiceTimeout()
        {
            _rewardViewOn = false;
            await Refresh(false, "Unlocked schedules reward has timed out.");
        }

        /// <summary>
        /// The expression body builds a new Command on every read of the property; the work is all
        /// in ToggleSportSelectView.
        /// </summary>
        public ICommand SportsSelectCommand =>
            new Command(async () =>
            {

                await ToggleSportSelectView();

            });

        /// <summary>
        /// The flag is flipped first, and its new value picks the fade direction. Opening runs a
        /// 250 ms fade from opacity 0 to 1, and closing runs a 250 ms fade from 1 to 0 on the same
        /// sub view model.
        /// </summary>
        private async Task ToggleSportSelectView()
        {
            IsSportSelectVisible = !IsSportSelectVisible;
            var durationMs = 250;
            var animation = new VmFadeToAnimation
            {
                AnimatedSubViewModel = SportSelectAnimationSubViewModel,
                DurationMs = durationMs,
                StartOpacity = 0,
                EndOpacity = 1
            };

            // The flag has just been flipped, so false here means the picker was open and is now
            // being closed; the fade-in animation built above is discarded.
            if (IsSportSelectVisible == false)
            {
                animation = new VmFadeToAnimation
                {
                    AnimatedSubViewModel = SportSelectAnimationSubViewModel,
                    DurationMs = durationMs,
                    StartOpacity = 1,
                    EndOpacity = 0
                };

            }

            await animation.Begin();
        }

        public ICommand DateSelectCommand =>
            new Command(async () =>
            {
                await ToggleDateSelectView();


            });
        /// <summary>
        /// Same flip-then-fade logic as the sport picker, applied to the date picker's animation
        /// sub view model with the same 250 ms duration.
        /// </summary>
        private async Task ToggleDateSelectView()
        {

            IsDateSelectVisible = !IsDateSelectVisible;
            var durationMs = 250;
            var animation = new VmFadeToAnimation
            {
                AnimatedSubViewModel = DateSelectAnimationSubViewModel,
                DurationMs = durationMs,
                StartOpacity = 0,
                EndOpacity = 1
            };

            if (IsDateSelectVisible == false)
            {
                animation = new VmFadeToAnimation
                {
                    AnimatedSubViewModel = DateSelectAnimationSubViewModel,
                    DurationMs = durationMs,
                    StartOpacity = 1,
                    EndOpacity = 0
                };

            }

            await animation.Begin();

        }

        /// <summary>
        /// The "on" calendar icon appears only when both filter dates are set, which
        /// UpdateGameFilter does only for a selected date entry other than "All".
        /// </summary>
        private void RefreshDateIcon()
        {
            if (_gameFilter.Gamestart.HasValue && _gameFilter.Gameend.HasValue)
            {
                DateSelectImage = "navbariconscalendarnewon";
            }
            else
            {
                DateSelectImage = "navbariconscalendarnew";
            }
        }


        /// <summary>
        /// Argument "1" toggles favourite teams, "2" competitions, "3" channels and "4" sports. Any
        /// other value toggles nothing but still saves the settings and refreshes.
        /// </summary>
        public Command<string> SportsFilterCommand =>
            new Command<string>(async (arg) =>
            {
                if (_isExecutingAction)
                {
                    return;
                }

                _isExecutingAction = true;

                try
                {
                    switch (arg)
                    {
                        case "1":
                            FavTeamFilterOn = !FavTeamFilterOn;
                            _setting.FavTeamOn = FavTeamFilterOn ? 1 : 0;
                            break;
                        case "2":
                            FavCompetitionFilterOn = !FavCompetitionFilterOn;
                            _setting.FavCompetitionOn = FavCompetitionFilterOn ? 1 : 0;
                            break;
                        case "3":
                            FavChannelFilterOn = !FavChannelFilterOn;
                            _setting.FavChannelOn = FavChannelFilterOn ? 1 : 0;
                            break;
                        case "4":
                            FavSportFilterOn = !FavSportFilterOn;
                            _setting.FavSportOn = FavSportFilterOn ? 1 : 0;
                            break;
                    }

                    // Saving must come before Refresh, because Refresh reloads the settings row
                    // and resets every favourite flag from it; an unsaved toggle would be
                    // overwritten at once.
                    await _settingManager.SaveItemAsync(_setting);

                    // Updates the four filter icons straight away, before the slower refresh, so
                    // the tap shows feedback immediately.
                    RefreshSportFilter();
                    await Refresh();
                }
                finally
                {
                    // Cleared in finally so that a failed save or refresh cannot leave the command
                    // permanently blocked.
                    _isExecutingAction = false;
                }


            });

        /// <summary>
        /// Closes the picker and persists the chosen sport id before refreshing. Refresh copies
        /// CurrentSportId back into _selectedSportId, so the choice survives only through the saved
        /// setting.
        /// </summary>
        public async void OnSportsSelectedItemChanged()
        {
            if (SportsSelectedItem == null)
            {
                return;
            }

            DD.T($"{SportsSelectedItem.Id}");
            SelectedSportImage = _sportManager.GetSportData(SportsSelectedItem.Id).ListingHorizPath;
            await ToggleSportSelectView();
            _setting.CurrentSportId = SportsSelectedItem.Id;
            await _settingManager.SaveItemAsync(_setting);
            _selectedSportId = SportsSelectedItem.Id;
            await Refresh();

        }

        /// <summary>
        /// The date choice is not saved anywhere; UpdateGameFilter reads DateSelectedItem directly
        /// during the refresh, so the selection lasts only for this view model.
        /// </summary>
        public async void OnDateSelectedItemChanged()
        {
            if (DateSelectedItem == null)
            {
                return;
            }

            DD.DL($"{DateSelectedItem.DateText}");

            await ToggleDateSelectView();
            await Refresh();

        }

        /// <summary>
        /// Returns -1 when the ads system is off, the reward fails to load or fails to show.
        /// Otherwise it returns the value from WaitForRewardUserAction, which ShowAdsToUser reads
        /// as earned seconds, with 0 meaning nothing was earned.
        /// </summary>
        private async Task<int> WaitForUserRewardAdResult()
        {

            if (_adsService.AdsSystemOn)
            {
                if (await _adsService.LoadReward()) //This will take some time!
                {
                    if (await _adsService.ShowReward()) //This will take some time!
                    {
                        //We can't rely on a fixed delay, as the Ad may not be available, so we instead wait for an event from the ads service
                        var result = await _adsService.WaitForRewardUserAction();

                        return result;
                    }
                }

            }
            else
            {
                DD.DL("Ads System is off, so we cannot show an ad.");
            }

            return -1;
        }



        /// <summary>
        /// Entry point for a row tap. Because it is async void, an exception escaping it could not
        /// be caught by the caller, so failures are logged here instead.
        /// </summary>
        public async void OnGameSelectedItemTapped(GameCoreSubViewModel item)
        {

            try
            {
                GameSelectedItem = item;
                DD.DL($"{GameSelectedItem.HomeTeamName} vs {GameSelectedItem.AwayTeamName}");


                await ProcessRowSelected(item);

            }
            catch (Exception e)
            {
                await _errorLogService.LogErrorAsync(e);
                DD.DL(e.ToString());
            }
        }

        /// <summary>
        /// Unlocked rows open the details page. For a locked row, adsAction true leads to the
        /// consent form on first use or straight to an advert, while false opens the subscribe
        /// page.
        /// </summary>
        private async Task ProcessRowSelected(GameCoreSubViewModel item, bool adsAction = true)
        {

            GameSelectedItem = item;
            DD.T($"{GameSelectedItem.HomeTeamName} vs {GameSelectedItem.AwayTeamName}");

            if (GameSelectedItem.RowType != GameCoreRowType.GameLocked)
            {
                await CoreMethods.PushPageModel<GameDetailsViewModel>(GameSelectedItem, false, true);
            }
            else
            {
                if (adsAction)
                {
                    // ShownAdsConsent is set only by FirstShowButtonCommand, so the consent form
                    // appears once and later locked taps go straight to an advert.
                    if (!_setting.ShownAdsConsent)
                    {
                        FirstShowAdsFormVisible = true;
                    }
                    else
                    {
                        await ShowAdsToUser();
                    }
                }
                else
                {
                    await CoreMethods.PushPageModel<SubscribeViewModel>(true);
                }


            }
        }



        /// <summary>
        /// Shows a busy overlay and initialises ads with consent handling, then waits for the
        /// reward result and hides the overlay. The outcome picks the message: positive seconds
        /// unlock the rows, 0 means the advert was not finished, and -1 means no advert could be
        /// loaded.
        /// </summary>
        private async Task ShowAdsToUser()
        {
            IsBusyLine1 = "Loading Ads";
            IsBusyLine2 = "Please wait ...";
            ShowIsBusy(IsBusyLine1, IsBusyLine2, 2000, 0);
            await Task.Delay(500);
            await _adsService.InitAdMobWithConsentHandling();
            IsBusyProgressAmount = 0.5;



            // This await can last as long as the whole advert, because the result only arrives
            // after the user acts on it.
            int result = await WaitForUserRewardAdResult();

            HideIsBusy(false);

            if (result >= 0)
            {
                // The earned seconds become an mm:ss text; for example 600 seconds gives a
                // TimeSpan of 10 minutes, which formats as "10:00".
                if(result > 0)
                {
                    DD.T("Show UX for reward earned");
                    // Convert seconds into a TimeSpan
                    var ts = TimeSpan.FromSeconds(result);

                    // Format it to mm:ss
                    var formattedTime = ts.ToString(@"mm\:ss");
                    // One of three openers is picked at random and prefixed to the unlock message.
                    string[] ok = new[] { "Goal!", "What a strike!", "Team Player!" };
                    var ast = new Random();
                    var custMsg = $"{ok[ast.Next(ok.Length)]}" + " App unlocked for " + formattedTime + " minutes.";

                    // Set before the refresh so the timeout paths know a reward is active. The
                    // refresh itself decides unlocking from AdTimeLeftSeconds, not from this flag.
                    _rewardViewOn = true;

                    await Refresh(false, custMsg);

                }
                else
                {
                    // A result of exactly 0 means the advert ended without earning time. The
                    // message is toasted and also passed as the busy text of the following
                    // refresh.
                    await _dialogService.DisplayToast("Unlock failed, please watch entire advert.", ToastDuration.Long, 12);
                    var repMsg = "Unlock failed, please watch entire advert.";
                    await Refresh(false, repMsg);
                }

            }
            else
            {
                await _dialogService.DisplayToast("Sorry, we could not load any ads at this time.", ToastDuration.Long, 12);
            }
        }

        /// <summary>
        /// Uses the sport image for _gameFilter.Sportid, falling back to sport 0's image when the
        /// id is -99. It relies on UpdateGameFilter having already set Sportid.
        /// </summary>
        private void RefreshSportFilter()
        {
            TeamFilterImage = FavTeamFilterOn ? "tabbarteams" : "tabbarteamsoff";
            CompFilterImage = FavCompetitionFilterOn ? "tabbarcomps" : "tabbarcompsoff";
            ChannelFilterImage = FavChannelFilterOn ? "tabbarchannels" : "tabbarchannelsoff";
            SportFilterImage = FavSportFilterOn ? "tabbarsports" : "tabbarsportsoff";
            if (_gameFilter.Sportid != -99)
            {
                SelectedSportImage = _sportManager.GetSportData(_gameFilter.Sportid).ListingHorizPath;
            }
            else
            {
                SelectedSportImage = _sportManager.GetSportData(0).ListingHorizPath;
            }

        }

        /// <summary>
        /// Rebuilds the date picker: "All", which spans today to 10000 days ahead, then "This
        /// Week", which spans today to 7 days ahead, then one entry for each distinct day that has
        /// a game.
        /// </summary>
        private void DateSelectRefresh(List<Game> games)
        {
            DateSelectCollection.Clear();

            DateSelectCollection.Add(new DateSelectSubViewModel { DateText = "All", DateStart = DateTime.Now.Date, DateEnd = DateTime.Now.AddDays(10000).Date, DateSelectType = DateSelectType.All });

            //Refresh the header per day items
            DateSelectCollection.Add(new DateSelectSubViewModel { DateStart = DateTime.Now.Date, DateEnd = DateTime.Now.AddDays(7).Date, DateText = $"This Week", DateSelectType = DateSelectType.Week });

            // Game times are shifted by the settings offset before grouping, so a day matches what
            // the user sees; two games at 19:00 and 21:00 on the same day give one entry. GroupBy
            // keeps the order in which each day first appears in the games list.
            var gametimes = games.Select(game => new { game, dt = game.GameDateTime.WithSettingOffset(_setting) })
            .GroupBy(gameTime => new { gameTime.dt.Date }, gameTime => gameTime.game)
            .Select(g => new
            {
                Day = g.Key,
            });



            foreach (var date in gametimes)
            {
                var dt = date.Day.Date;

                // A day entry runs from that midnight to the next, for example 14 March 00:00 up
                // to 15 March 00:00.
                DateSelectCollection.Add(new DateSelectSubViewModel
                {
                    DateStart = dt.Date,
                    DateEnd = dt.Date.AddDays(1).Date,
                    DateText = dt.GameDateSectionFormat(),
                    DateSelectType = DateSelectType.Day
                });
            }
        }

        /// <summary>
        /// On the very first launch it shows the sync form instead of refreshing, so _setting stays
        /// null until FirstSyncCommand runs its refresh.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);

            if (await _syncManager.IsFirstEverSyncAsync())
            {
                //First ever sync, show the start up form...
                FirstShowSyncFormVisible = true;
            }
            else
            {
                await Refresh();
            }
        }
        /// <summary>
        /// The order matters. It loads the settings and filter flags first, then rebuilds the
        /// filter, checks the subscription, syncs ad settings and lockdown information, and then
        /// builds the sport list. The game sync runs only if both checks succeeded. After it come a
        /// cache rebuild when needed, then the filtered query, row parsing and the date list, and
        /// last the upsell prompts.
        /// </summary>
        private async Task Refresh(bool forceRefresh = false, string customIsBusy = null)
        {

            var sw = new Stopwatch();
            sw.Start();
            // Records whether this call passed the re-entry guard, so a call that bailed out early
            // leaves the flag and the busy overlay to the call that is still running.
            var started = false;

            try
            {
                // These lines only log the device time zone details for diagnosis; nothing below
                // reads them.
                TimeZoneInfo localZone = TimeZoneInfo.Local;
                DD.DL("TX: Local Time Zone ID: " + localZone.Id);
                DD.DL("TX:    Display Name is: " + localZone.DisplayName + ".");
                DD.DL("TX:    Standard name is: " + localZone.StandardName + ".");
                DD.DL("TX:    Daylight saving name is: " + localZone.DaylightName + ".");
                DD.DL($"TX:    Daylight saving on now: {localZone.IsDaylightSavingTime(DateTime.UtcNow)}.");
                DD.DL($"TX:    UTC Offset: {localZone.BaseUtcOffset}.");

                //Do these within the refresh (so user feels that the app is working!)

                _setting = await _settingManager.GetSetting();
                
                // This cached flag may be stale; when it is true it is rechecked with the
                // subscription service further down.
                _subscribed = _setting.Sbs;

                DD.T("Test Last Check" + (_setting.SLastCheckDate == DateTime.MinValue).ToString());
                DD.T("Test Ack" + (_setting.SNeedsAckDate == DateTime.MinValue).ToString());
                DD.T("Test Expiry" + (_setting.SExpiryDate == DateTime.MinValue).ToString());

                DD.DL("TX: Timezone and settings fetched in " + sw.ElapsedMilliseconds.ToString() + "ms");

                await Task.Delay(200);

                // Copies the display settings into the shared app info, where other code reads the
                // current size mode and row style.
                AppInfo.Current.CoreSizeMode = _setting.CoreSizeMode;
                FavSportFilterOn = _setting.FavSportOn == 1;
                FavCompetitionFilterOn = _setting.FavCompetitionOn == 1;
                FavChannelFilterOn = _setting.FavChannelOn == 1;
                FavTeamFilterOn = _setting.FavTeamOn == 1;
                // Overwrites any in-memory sport choice with the saved one; this is why
                // OnSportsSelectedItemChanged saves CurrentSportId before it refreshes.
                _selectedSportId = _setting.CurrentSportId;

                DD.DL($"TX: Size mode is: {_setting.CoreSizeMode}");

                AppInfo.Current.CurrentGameCoreRowStyle = _setting.GameCoreDisplayType;

                NoDataVisible = false;
                NoResultsFilterVisible = false;

                // Re-entry guard. It sits after the settings reload, so an overlapping call still
                // refreshes _setting and the filter flags before it bails out; the finally block
                // leaves _refreshing and the busy overlay to the refresh that is still working.
                if (_refreshing)
                {
                    DD.T(this, "TX: Already refreshing, ignoring ...");
                    return;
                }

                _refreshing = true;
                started = true;

                DD.DL(this, "TX: Refresh started");


                var partialStopwatch = Stopwatch.StartNew();

                // Awaited, so the favourite-id lists and sport id are set before the games are read.
                await UpdateGameFilter();
                // Must follow UpdateGameFilter, because the icon depends on the start and end
                // dates the new filter holds.
                RefreshDateIcon();
                partialStopwatch.Stop();
                DD.DL($"TX: UpdateGameFilter and RefreshDateIcon took {partialStopwatch.ElapsedMilliseconds}ms");

                partialStopwatch.Restart();
                var hasSynced = false;
                // The first ever sync gets a full-screen busy message; later refreshes show a
                // smaller one. adsIcon is 0 when the ads system is on and 1 otherwise.
                var firstEverSync = await _syncManager.IsFirstEverSyncAsync();
                var adsIcon = _adsService.AdsSystemOn ? 0 : 1;
                if (firstEverSync)
                {
                    //if first time through and no games - show full screen busy
                    ShowIsBusy("Initializing ...", "This may take a few minutes.  Please wait ...", 2000, adsIcon);
                }
                else
                {
                    //else have it to one side so we can play with the games!
                    ShowIsBusy(customIsBusy == null ? "Loading Fixtures" : customIsBusy, "", 3000, adsIcon);
                    // A custom busy text, such as a reward or timeout message, is held for 2
                    // seconds so it stays readable before the work continues.
                    if (customIsBusy != null)
                    {
                        await Task.Delay(2000);
                    }
                }
                partialStopwatch.Stop();
                DD.DL($"TX: Initial sync check and IsBusy setup took {partialStopwatch.ElapsedMilliseconds}ms");

                partialStopwatch.Restart();
                // Only a cached subscriber is revalidated. When it is no longer valid, the flag is
                // cleared and saved, so later launches start as unsubscribed.
                if (_subscribed)
                {
                    DD.DL("TX: Subscriber Edition: Thank you for your support");

                    //could be a period since last connection...so lets check if it is still valid...
                    _subscribed = await _subscriptionService.CheckSubsStillValidPeriodically();
                    if (!_subscribed)
                    {
                        //it has expired or been refunded etc
                        DD.DL("TX: Subscription No Longer Valid.");
                        _setting.Sbs = false;
                        await _settingManager.SaveItemAsync(_setting);
                    }

                    //Check if it is a subscription and has been acknowledged
                    await _subscriptionService.EnsureAcknowledgedIfRequired();
                }

                partialStopwatch.Stop();
                DD.DL($"TX: Subscription checks took {partialStopwatch.ElapsedMilliseconds}ms");

                partialStopwatch.Restart();

                // While reward time remains, SyncAdSettings skips fetching and applying new ad
                // settings, so the ads service in use is not reconfigured mid-reward.
                bool adsLive = _adsService.AdTimeLeftSeconds > 0;



                var adsSynced = await SyncAdSettings(adsLive);
                

                var lockdownRefresh = await RefreshLockdown();

                partialStopwatch.Stop();
                DD.DL($"TX: Ads and lockdown checks took {partialStopwatch.ElapsedMilliseconds}ms");

                // Must follow SyncAdSettings, because the loop inside reads MaxSportId, which that
                // method sets to 40 or 4.
                CreateSportLookup();

                partialStopwatch.Restart();

                // If either check failed, the game sync is skipped and hasSynced stays false, but
                // games are still read from the local store below.
                if (!adsSynced || !lockdownRefresh)
                {
                    DD.DL("TX: Version / Ads Settings checks failed");
                    await _dialogService.DisplayToast("TX: Connectivity Error.  Please pull to refresh when reconnected.", ToastDuration.Long, 12);
                }
                else
                {
                    hasSynced = await SyncGamesData(forceRefresh);
                }
                partialStopwatch.Stop();
                DD.DL($"TX: SyncGamesData took {partialStopwatch.ElapsedMilliseconds}ms");

                partialStopwatch.Restart();
                // The channel cache is rebuilt after a sync that reports new data, or when it has
                // never been built.
                if (hasSynced || !_gameChannelCache.LastUpdated.HasValue)
                {
                    DD.DL("TX: Updating in-memory cache");
                    await _gameChannelCache.RebuildGameChannelCache();
                    DD.DL("TX: Updating in-memory cache done");
                }
                partialStopwatch.Stop();
                DD.DL($"TX: RebuildGameChannelCache took {partialStopwatch.ElapsedMilliseconds}ms");

                partialStopwatch.Restart();
                // Progress goes to 0.5 before the query, 0.75 after it and 1.0 after parsing;
                // SyncGamesData set 0.10 and 0.25 earlier.
                IsBusyProgressAmount = 0.5;    //for games have a real indicator!
                DD.T(this, "TX: Loading Games");
                RefreshSportFilter();


                // Non-live games are included unless the setting removes them. ParseGames may
                // override this for its empty-list retry.
                _gameFilter.ShowNonLiveGames = !(_setting.RemoveNonTvGames);

                var games = await _gameManager.GetGamesByFilter(_gameFilter);
                IsBusyProgressAmount = 0.75;
                await ParseGames(games);

                IsBusyProgressAmount = 1.00;

                // Built from the first query's games, so the date list reflects the active
                // filters, including when ParseGames later finds that list empty.
                DateSelectRefresh(games);

                StatsAppRefreshes = (await _settingManager.AddAppRefreshed()).ToString();
                // At most one prompt per refresh; the review prompt is checked first, and
                // whichever is shown is recorded as asked.
                if (await _upsellService.ShowReview())
                {
                    StatsShowReview = true;
                    await _upsellService.ReviewAsked();
                }
                else if (await _upsellService.ShowSubs())
                {
                    StatsShowSubs = true;
                    await _upsellService.SubsAsked();
                }

                partialStopwatch.Stop();
                DD.DL($"TX: Game loading and UX refresh took {partialStopwatch.ElapsedMilliseconds}ms");

                // The sync and the counters above saved their own copies of the settings row; the
                // filter and sport commands save _setting, so it is read again here.
                _setting = await _settingManager.GetSetting();

                DD.DL("TX: Refresh block ended");
            }
            catch (Exception ex)
            {
                await _errorLogService.LogErrorAsync(ex);
                DD.DL(ex.ToString());
            }
            finally
            {
                if (started)
                {
                    _refreshing = false;
                    HideIsBusy(true);
                }
                DD.DL("TX: Refresh completed in " + sw.ElapsedMilliseconds.ToString()+"ms");
            }
        }

        /// <summary>
        /// Converts any failure into false after logging, so Refresh can skip the game sync and
        /// show a connectivity toast instead of failing.
        /// </summary>
        private async Task<bool> RefreshLockdown()
        {
            try
            {
                await _syncManager.RefreshLockdownInfo();
                return true;
            }
            catch (Exception ex)
            {
                await _errorLogService.LogErrorAsync(ex);
                DD.DL($"RefreshLockdown: {ex}");
                return false;
            }


        }

        private async Task<bool> CheckVersion()
        {
            try
            {
                var currentVersion = Microsoft.Maui.ApplicationModel.AppInfo.VersionString;

                await _syncManager.CheckVersion(Convert.ToSingle(currentVersion));

                return true;
            }
            catch (Exception ex)
            {
                await _errorLogService.LogErrorAsync(ex);
                DD.DL($"CheckVersion: {ex}");
                return false;
            }
        }

        /// <summary>
        /// With reward time live it does nothing and returns true. Otherwise it applies the fetched
        /// ad settings and sets MaxSportId to 40 with ads on or 4 with ads off. On failure, when no
        /// reward is live, ads are forced off with MaxSportId 40, and false is returned.
        /// </summary>
        private async Task<bool> SyncAdSettings(bool adsLive)
        {
            // The token is passed to RefreshAdSettings, and the source is disposed in finally
            // whichever way the method exits.
            CancellationTokenSource adsCts = new();

            try
            {

                if (!adsLive)
                {
                    var ad = await _syncManager.RefreshAdSettings(adsCts.Token);

                    DD.DL("AdSettings On: " + ad.AdsSystemOn);
                    _adsService.UpdateSettings(ad);
                    AppInfo.Current.MaxSportId = _adsService.AdsSystemOn ? 40 : 4;
                }


                return true;
            }
            catch (Exception ex)
            {
                await _errorLogService.LogErrorAsync(ex);
                DD.DL("Cannot sync ads, so force off ads system");
                if (!adsLive)
                {
                    _adsService.UpdateSettings(new AdSettingsDto { AdsSystemOn = false });
                    AppInfo.Current.MaxSportId = 40;
                }
                DD.DL($"SyncAdSettings: {ex}");
                return false;
            }
            finally
            {
                adsCts?.Dispose();
            }
        }
        /// <summary>
        /// Returns false when there is no internet access, on a timeout or on any other error.
        /// Otherwise it returns whatever SyncData reports, which Refresh uses to decide whether to
        /// rebuild the channel cache.
        /// </summary>
        private async Task<bool> SyncGamesData(bool forceRefresh)
        {
            IsBusyProgressAmount = 0.10f;
            var access = Connectivity.Current.NetworkAccess;
            if (access != NetworkAccess.Internet)
            {
                // The toast is posted to the main thread and not awaited, so the method returns
                // false straight away.
                MainThread.BeginInvokeOnMainThread(async () => { await _dialogService.DisplayToast("Please check your connection ...", ToastDuration.Long, 12); });
                return false;
            }
            await Task.Delay(100);
            IsBusyProgressAmount = 0.25;
            try
            {
                using var cts = new CancellationTokenSource();
                // The sync is cancelled after _timeoutSecs, which is 300 seconds.
                cts.CancelAfter(TimeSpan.FromSeconds(_timeoutSecs));

                return await _syncManager.SyncData(forceRefresh, cts.Token);

            }
            catch (TaskCanceledException taskCanceledException)
            {
                DD.DL($"Connection to Server timed out after {_timeoutSecs} seconds");

                // On a timeout the no-data panel is shown only when the local store holds no
                // games, so previously synced games can still be displayed.
                MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        var count = await _gameManager.CountAsync();
                        NoDataVisible = count == 0;
                        await _dialogService.DisplayToast("Server Timed Out.  Press Refresh Icon to Refresh.", ToastDuration.Long, 12);
                    });
            }
            catch (Exception ex)
            {
                await _errorLogService.LogErrorAsync(ex);
                DD.DL("Unexpected: "+ex.ToString());
                MainThread.BeginInvokeOnMainThread(async () => { await _dialogService.DisplayToast("Please check your connection and pull to refresh ...", ToastDuration.Long, 12); });
                return false;
            }

            // Reached only through the timeout catch, which does not return by itself.
            return false;
        }

        /// <summary>
        /// Builds a fresh filter each time, so favourite lists or dates from an earlier refresh
        /// never linger. The "All" date entry leaves both dates null, each favourite list is
        /// fetched only while its flag is on, and sport 0 becomes -99.
        /// </summary>
        private async Task UpdateGameFilter()
        {

            _gameFilter = new GameFilter();
            _gameFilter.RemoveEarlier = _setting.RemoveBefore;

            if (DateSelectedItem != null)
            {
                if (DateSelectedItem.DateText != "All")
                {
                    _gameFilter.Gamestart = DateSelectedItem.DateStart;
                    _gameFilter.Gameend = DateSelectedItem.DateEnd;
                }
                
            }

            if (FavSportFilterOn)
            {
                _gameFilter.Sportidlist = await _sportManager.GetSportsFavouriteId();
            }


            if (FavTeamFilterOn)
            {
                _gameFilter.Teamidlist = await _teamManager.GetTeamsFavouriteIDs();
            }


            if (FavCompetitionFilterOn)
            {
                _gameFilter.Competitionidlist = await _compManager.GetCompetitionsFavouriteId();
            }

            if (FavChannelFilterOn)
            {
                _gameFilter.Channelidlist = await _channelManager.GetChannelsFavouriteID();
            }

            if (_selectedSportId != 0)
            {
                _gameFilter.Sportid = _selectedSportId;
            }
            else
            {
                _gameFilter.Sportid = -99;
            }

        }

        /// <summary>
        /// Tries every id from 0 to MaxSportId inclusive and skips ids with no cached data; with
        /// MaxSportId 4 it checks ids 0 to 4 and adds at most five entries.
        /// </summary>
        private void CreateSportLookup()
        {
            SportCollection.Clear();

            for (int sportId = 0; sportId <= AppInfo.Current.MaxSportId; sportId++)
            {
                SportCachedData sport = _sportManager.GetSportData(sportId);
                if (sport != null)
                {
                    SportCollection.Add(new SportSubViewModel
                        {
                            Image = sport.ListingVertPath,
                            Id = sportId,
                            Name = sport.SportName
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Counts the active favourite filters plus a single or favourite sport filter. The date
        /// panel can be shown but does not count, so with only a date chosen the count is 0 and the
        /// general no-data panel is used instead.
        /// </summary>
        private void UpdateNoResultsFilterView()
        {
            //do we have a filter ?
            NoResultsFilterVisible = false;

            NoResultsSportFilterVisible = false;
            NoResultsTeamFilterVisible = false;
            NoResultsCompFilterVisible = false;
            NoResultsDateFilterVisible = false;
            NoResultsChannelFilterVisible = false;

            NoResultsSportFilterText = "";

            var activeFilters = 0;


            // Both -99 and 0 fail this test, so only a real single-sport selection shows its own
            // name and image.
            if (_gameFilter.Sportid > 0)
            {
                SportCachedData sport = _sportManager.GetSportData(_gameFilter.Sportid);
                NoResultsSportFilterText = sport.SportName;
                NoResultsSportFilterImage = sport.ListingVertPath;
            }
            else if (FavSportFilterOn)
            {
                NoResultsSportFilterText = "Favourite Sports";
                NoResultsSportFilterImage = "lhssport";
            }

            if (FavTeamFilterOn)
            {
                NoResultsTeamFilterVisible = true;
                activeFilters = activeFilters + 1;
            }
            if (FavCompetitionFilterOn)
            {
                NoResultsCompFilterVisible = true;
                activeFilters = activeFilters + 1;
            }
            if (FavChannelFilterOn)
            {
                NoResultsChannelFilterVisible = true;
                activeFilters = activeFilters + 1;
            }

            if (FavSportFilterOn || _gameFilter.Sportid > 0)
            {
                NoResultsSportFilterVisible = true;
                activeFilters = activeFilters + 1;
            }

            if (_gameFilter.Gameend != null)
            {
                NoResultsDateFilterVisible = true;
            }

            if (activeFilters > 0)
            {
                DD.DL("No Games + Filter");
                NoResultsFilterVisible = true;
            }
            else
            {
                NoDataVisible = true;
            }
        }
        /// <summary>
        /// Rebuilds the rows: a date header before the first game of each local day, then one row
        /// per game, locked past the lockdown days unless subscribed or unlocked by a reward.
        /// </summary>
        private async Task ParseGames(List<Game> games)
        {
            GameCollection.Clear();

            // Rows are unlocked for subscribers or while reward time remains; GameCoreRows.Build
            // uses this with the lockdown information to lock later days.
            var unlocked = _subscribed || _adsService.AdTimeLeftSeconds > 0;
            foreach (var item in await GameCoreRows.Build(this, games, _sportManager, _setting, unlocked, _gameChannelCache))
            {
                DD.T("Game Type");
                DD.T(item.RowType.ToString());

                GameCollection.Add(item);
            }



            // An empty list may only mean the sync has not finished. It waits up to 12 checks of
            // 250 ms, about 3 seconds, while the sync state is incomplete, then queries again with
            // non-live games included.
            if (GameCollection.Count == 0)
            {
                //There is potential for a bit of delay here (so just wait a few seconds before action)
                string waitReason = "Normal System Delay";
                if (await _syncManager.IsFirstEverSyncAsync())
                {
                    waitReason = "Sync Process";
                }
                IsBusyLine1 = $"Checking for {waitReason}";
                IsBusyLine2 = $"Please wait ...";
                var waitTimeCounter = 0;
                while (waitTimeCounter < 12 && 
                    (await _syncManager.IsFirstEverSyncAsync() 
                        || !_syncManager.IsInitialDataSynced() 
                        || !_syncManager.HasFullDayCompleted()))
                {
                    AddToBusyDot();
                    await Task.Delay(250);
                    waitTimeCounter += 1;
                }
                // This change stays in _gameFilter until the next UpdateGameFilter; the re-queried
                // list only decides which empty-state panel to show and is not added to
                // GameCollection.
                _gameFilter.ShowNonLiveGames = true;
                games = await _gameManager.GetGamesByFilter(_gameFilter);

                if (games.Count == 0)
                {
                    UpdateNoResultsFilterView();
                }
                else 
                {
                    NoDataVisible = true;
                }
            }
        }

        private void OnButtonCommand(string parameter, Game game)
        {
            if (parameter == "ViewAd")
            {
                DD.DL("View Ad");
                return;
            }

            if (parameter == "Subscribe")
            {
                DD.DL("Subscribe");
            }
        }

        public void SetOrientation(DisplayOrientation orientation)
        {
        }

        /// <summary>
        /// Only hides the prompt; Refresh already recorded the request with ReviewAsked when it
        /// showed it.
        /// </summary>
        public ICommand ReviewCancelCommand => new Command(async () =>
        {
            DD.T(this, "Review Cancel Command");

            StatsShowReview = false;
        });

        /// <summary>
        /// Hides the prompt and opens the app's store listing through an Android view intent
        /// started from the current activity with request code 1.
        /// </summary>
        public ICommand ReviewCommand => new Command(async () =>
        {
            DD.T(this, "Review Command");

            StatsShowReview = false;

            DD.DL("***************************Show Review ElseAndroid");

            Intent intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.example.sportslistings"));
            Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.StartActivityForResult(intent, 1);
        });

        /// <summary>
        /// Hides the prompt and opens the subscribe page; the declined path is
        /// SubscribeLaterCommand, which only hides it.
        /// </summary>
        public ICommand SubscribeNowCommand => new Command(async () =>
        {
            DD.T(this, "Subs Now Command");

            StatsShowSubs = false;
            await CoreMethods.PushPageModel<SubscribeViewModel>(true);
        });

        public ICommand SubscribeLaterCommand => new Command(async () =>
        {
            DD.T(this, "Subs Later Command");
            StatsShowSubs = false;
        });

        /// <summary>
        /// Forces a full sync. IsRefreshing is cleared after Refresh returns, including when that
        /// call bailed out because another refresh was already running.
        /// </summary>
        public ICommand RefreshCommand => new Command(async () =>
        {
            DD.T(this, "Refresh Command");


            IsRefreshing = true;

            await Refresh(true); 

            IsRefreshing = false;

        });

        /// <summary>
        /// The sync form stays visible until the forced refresh has finished, so the first sync
        /// runs behind it.
        /// </summary>
        public ICommand FirstSyncCommand => new Command(async () =>
        {
            DD.T(this, "First Sync");

            await Refresh(true);
            FirstShowSyncFormVisible = false;


        });

        /// <summary>
        /// Records that the consent form was shown and saves this before the ads flow, so the form
        /// is not shown again even if the advert fails.
        /// </summary>
        public ICommand FirstShowButtonCommand => new Command(async () =>
        {
            DD.T(this, "First show button command");
            FirstShowAdsFormVisible = false;
            _setting.ShownAdsConsent = true;

            await _settingManager.SaveItemAsync(_setting);
            await ShowAdsAfterConsent();
        });

        /// <summary>
        /// Ads are shown only when the consent-handling initialisation reports success;
        /// ShowAdsToUser repeats that initialisation before loading the reward.
        /// </summary>
        private async Task ShowAdsAfterConsent()
        {
            if (await _adsService.InitAdMobWithConsentHandling())
            {
                await ShowAdsToUser();
            }
            else
            {
                await _dialogService.DisplayToast("You must confirm EU consent if you wish to unlock the app via a rewarded advert", ToastDuration.Long, 12);
            }
        }



        /// <summary>
        /// Command-handler path for a locked row's view-ad action; it goes through the same route
        /// as a tap, including the first-time consent form.
        /// </summary>
        public async Task OnViewAdCommand(GameCoreSubViewModel game)
        {
            DD.DL("View Ad");
            await ProcessRowSelected(game, true);
        }

        /// <summary>
        /// Command-handler path that opens the subscribe page for a locked row, because
        /// ProcessRowSelected takes its non-ads branch.
        /// </summary>
        public async Task OnSubscribeCommand(GameCoreSubViewModel game)
        {
            DD.DL("Subscribe");
            await ProcessRowSelected(game, false);
        }


    }
}
