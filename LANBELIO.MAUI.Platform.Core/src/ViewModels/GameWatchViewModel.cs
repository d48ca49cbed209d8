/*
 * Backs a page that lists the games the user is watching and unlocks locked rows through rewarded
 * ads. Refresh reloads the settings, clears GameCollection, fetches watches for the current filter
 * and hands them to ParseGames. Tapping a row opens its details page; tapping a locked row runs
 * the ad flow instead, and a positive reward sets _rewardViewOn and refreshes the list with a
 * toast. SubscribeEvents and UnsubscribeEvents must be called in pairs, because the handler they
 * attach clears the reward flag and refreshes when the ad service reports that the reward has
 * timed out.
 */
using System.Collections.ObjectModel;
using System.Net.Http.Json;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using System.Text.Json;
using CommunityToolkit.Maui.Core;
using LANBELIO.MAUI.Platform.Core.Animations;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using LANBELIO2023.Shared;


namespace LANBELIO.MAUI.Platform.Core.ViewModels;

public partial class GameWatchViewModel : BaseViewModel, IGameCommandHandler
{
    #region Members

    private readonly SportManager _sportManager;
    private readonly IDialogService _dialogService;
    private readonly AdsService _adsService;
    private readonly IErrorLogService _errorLogService;
    private readonly SyncManager _syncManager;
    private readonly TeamManager _teamManager;
    private readonly CompetitionManager _compManager;
    private readonly SettingManager _settingManager;
    private readonly ChannelManager _channelManager;
    private readonly GameManager _gameManager;
    private readonly GameWatchManager _gameWatchManager;
    private readonly GameChannelCache _gameChannelCache;
    private Setting _setting;
    private double _timeoutSecs = 120;
    /// <summary>
    /// Read from the setting's GetBaseOffset on every Refresh.
    /// </summary>
    private double settingUtcOffset;

    public ViewElementAnimationViewModel SportSelectAnimationSubViewModel
    {
        get => _sportSelectAnimationSubViewModel;

        set
        {
            if (Equals(_sportSelectAnimationSubViewModel, value))
                return;
            _sportSelectAnimationSubViewModel = value;
            RaisePropertyChanged(nameof(SportSelectAnimationSubViewModel));
        }
    }

    /// <summary>
    /// Starts fully transparent, so the sport selector is invisible until something raises its
    /// opacity.
    /// </summary>
    private ViewElementAnimationViewModel _sportSelectAnimationSubViewModel = new ViewElementAnimationViewModel() { CurrentOpacity = 0 };

    public ViewElementAnimationViewModel DateSelectAnimationSubViewModel
    {
        get => _dateSelectAnimationSubViewModel;

        set
        {
            if (Equals(_dateSelectAnimationSubViewModel, value))
                return;
            _dateSelectAnimationSubViewModel = value;
            RaisePropertyChanged(nameof(DateSelectAnimationSubViewModel));
        }
    }

    /// <summary>
    /// Starts fully transparent, like the sport selector animation.
    /// </summary>
    private ViewElementAnimationViewModel _dateSelectAnimationSubViewModel = new ViewElementAnimationViewModel() { CurrentOpacity = 0 };

    /// <summary>
    /// Passed unchanged to GetGameWatchesByFilter on every Refresh, and never replaced in this
    /// class.
    /// </summary>
    private GameFilter _gameFilter = new();

    private ObservableCollection<GameCoreSubViewModel> _gameCollection = new();

    public ObservableCollection<GameCoreSubViewModel> GameCollection
    {
        get => _gameCollection;

        set
        {
            if (Equals(_gameCollection, value))
                return;
            _gameCollection = value;
            RaisePropertyChanged(nameof(GameCollection));
        }
    }

    private bool _channelsVisible;

    public bool ChannelsVisible
    {
        get => _channelsVisible;

        set
        {
            if (_channelsVisible == value)
                return;
            _channelsVisible = value;
            RaisePropertyChanged(nameof(ChannelsVisible));
        }
    }

    private bool _noResultsFilterVisible;

    public bool NoResultsFilterVisible
    {
        get => _noResultsFilterVisible;
        set
        {
            if (_noResultsFilterVisible == value)
                return;
            _noResultsFilterVisible = value;
            RaisePropertyChanged(nameof(NoResultsFilterVisible));
        }
    }
    
    
    private bool _isRefreshing;
    public bool IsRefreshing
    {
        get => _isRefreshing;

        set
        {
            if (_isRefreshing == value)
                return;
            _isRefreshing = value;
            RaisePropertyChanged(nameof(IsRefreshing));
        }
    }

    /// <summary>
    /// True while an ad reward unlock is active. It is set only after a reward of more than zero
    /// seconds and cleared when the reward times out.
    /// </summary>
    private bool _rewardViewOn;
    /// <summary>
    /// Copied from the setting's Sbs flag on each Refresh.
    /// </summary>
    private bool _subscribed;

    private GameCoreSubViewModel _gameSelectedItem;

    public GameCoreSubViewModel GameSelectedItem
    {
        get => _gameSelectedItem;

        set
        {
            if (Equals(_gameSelectedItem, value))
                return;
            _gameSelectedItem = value;
            RaisePropertyChanged(nameof(GameSelectedItem));
        }
    }

    #endregion Members

    public GameWatchViewModel(SyncManager syncManager,
        GameManager gameManager,
        GameWatchManager gameWatchManager,
        SportManager sportManager,
        TeamManager teamManager,
        CompetitionManager compManager, SettingManager settingManager, ChannelManager channelManager,
        GameChannelCache gameChannelCache, IDialogService dialogService, AdsService adsService,
        IErrorLogService errorLogService)
    {
        Title = "You're Watching";
        _syncManager = syncManager;
        _gameManager = gameManager;
        _gameWatchManager = gameWatchManager;
        _sportManager = sportManager;
        _teamManager = teamManager;
        _compManager = compManager;
        _settingManager = settingManager;
        _channelManager = channelManager;
        _gameChannelCache = gameChannelCache;
        _dialogService = dialogService;
        _adsService = adsService;
        _errorLogService = errorLogService;

        IsBusyLine1 = "Loading Ads";
        IsBusyLine2 = "Please Wait";
    }


    #region Selection and Navigation

    /// <summary>
    /// An async void handler, so its body is wrapped in try/catch. An exception that escaped would
    /// not reach the caller and would be rethrown on the synchronization context. Locked rows run
    /// the ad flow and return without navigating. Other rows push GameDetailsViewModel with the
    /// tapped item as its init data.
    /// </summary>
    public async void OnGameSelectedItemTapped(GameCoreSubViewModel item)
    {
        try
        {
            GameSelectedItem = item;
            DD.DL(GameSelectedItem.HomeTeamName + " vs " + GameSelectedItem.AwayTeamName);

            if (GameSelectedItem.RowType == GameCoreRowType.GameLocked)
            {
                await ShowAdsToUser();
                return;
            }

            CoreMethods.PushPageModel<GameDetailsViewModel>(GameSelectedItem, false, true);
        }
        catch (Exception e)
        {
           DD.DL(e.ToString());
        }
    }

    /// <summary>
    /// Reloads the list every time the page appears, so changes made elsewhere show up on return.
    /// </summary>
    protected override async void ViewIsAppearing(object sender, EventArgs e)
    {
        base.ViewIsAppearing(sender, e);
        await Refresh();
    }

    /// <summary>
    /// The timeout handler is detached while the page is off screen, so a reward that expired
    /// during that time is caught here. Calling this twice without UnsubscribeEvents attaches the
    /// handler twice, and each timeout would then refresh twice.
    /// </summary>
    public async void SubscribeEvents()
    {
       
        if (_adsService.AdTimeLeftSeconds <= 0 && _rewardViewOn)
        {
            _rewardViewOn = false;
            await Refresh("Unlocked schedules reward has timed out.");
        }

        _adsService.RewardTimeoutOccurred += OnAdsServiceTimeout;
    }

    public void UnsubscribeEvents()
    {
        _adsService.RewardTimeoutOccurred -= OnAdsServiceTimeout;
    }

    /// <summary>
    /// Raised by the ad service when the unlock period ends. It clears the reward flag first, so a
    /// later SubscribeEvents does not refresh a second time.
    /// </summary>
    private async void OnAdsServiceTimeout()
    {
        _rewardViewOn = false;
        await Refresh("Unlocked schedules reward has timed out.");
    }

    public override async void Init(object initData)
    {
        base.Init(initData);
    }


    /// <summary>
    /// The toast is queued on the main thread and not awaited, so the reload runs at the same time
    /// it shows. The time zone lines only log. Settings are read before the list is rebuilt so that
    /// the row style and subscription flag are current. A non-null message means the call came from
    /// the ad or timeout paths, and only those calls hide the busy overlay.
    /// </summary>
    private async Task Refresh(string customIsBusy = null)
    {
        DD.DL(this, "Watching Refresh");

        if (customIsBusy != null)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await _dialogService.DisplayToast(customIsBusy, ToastDuration.Long, 18);
            });
        }


        TimeZoneInfo localZone = TimeZoneInfo.Local;

        DD.DL("Local Time Zone ID: " + localZone.Id);
        DD.DL("   Display Name is: " + localZone.DisplayName + ".");
        DD.DL("   Standard name is: " + localZone.StandardName + ".");
        DD.DL("   Daylight saving name is: " + localZone.DaylightName + ".");
        DD.DL($"   Daylight saving on now: {localZone.IsDaylightSavingTime(DateTime.UtcNow)}.");
        DD.DL($"   UTC Offset: {localZone.BaseUtcOffset}.");


        _setting = await _settingManager.GetSetting();
        _subscribed = _setting.Sbs;
        settingUtcOffset = _setting.GetBaseOffset();

        DD.DL($"   Chosen UTC Offset: {localZone.BaseUtcOffset}.");

        DD.DL($"Size mode is: {_setting.CoreSizeMode}");
        // The row style is published to the shared AppInfo before the games are parsed.
        Shared.AppInfo.Current.CurrentGameCoreRowStyle = _setting.GameCoreDisplayType;


        // The existing collection is cleared rather than replaced, so the bound instance stays the
        // same and no GameCollection change is raised.
        GameCollection.Clear();


        var gameWatches = await _gameWatchManager.GetGameWatchesByFilter(_gameFilter);

        await ParseGames(gameWatches);

        if (customIsBusy!=null)
            HideIsBusy(true);
    }

    /// <summary>
    ///     Wait for ad to complete. Returns the reward time, or -1 if no reward
    /// </summary>
    private async Task<int> WaitForUserRewardAdResult()
    {
        // The result is -1 when ads are off, the reward fails to load, or it fails to show.
        // Otherwise it is whatever WaitForRewardUserAction returns, and ShowAdsToUser treats 0 as
        // an advert that was not watched through.
        if (_adsService.AdsSystemOn)
        {
            var isLoaded = await _adsService.LoadReward();

            if (!isLoaded)
            {
                return -1;
            }

            var isShown = await _adsService.ShowReward();

            if (isShown)
            {
                var reward = await _adsService.WaitForRewardUserAction();
                return reward;
            }

            return -1;
        }
        else
        {
            DD.DL("Ads System is off, so we cannot show an ad.");
            return -1;
        }
    }


    /// <summary>
    /// Shows the busy overlay, initialises the ad SDK with consent handling, sets progress to half,
    /// and then waits for the reward result before hiding the overlay.
    /// </summary>
    private async Task ShowAdsToUser()
    {
        IsBusyLine1 = "Loading Ads";
        IsBusyLine1Visible = true;
        IsBusyLine2 = "Please wait ...";
        IsBusyLine2Visible = true;
        IsBusy = true;
        await Task.Delay(500);
        await _adsService.InitAdMobWithConsentHandling();
        IsBusyProgressAmount = .5;

        int rewardTimeoutSeconds = await WaitForUserRewardAdResult();

        HideIsBusy(true);

        // More than zero means the reward was earned: refresh with a success message. Zero means
        // the ad was shown but the reward was not earned: refresh with a failure message. Negative
        // means no ad could be shown: show a toast only, with no refresh.
        if (rewardTimeoutSeconds >= 0)
        {
            if (rewardTimeoutSeconds > 0)
            {
                DD.T("Show UX for reward earned");

                TimeSpan t = TimeSpan.FromSeconds(rewardTimeoutSeconds);
                // Formats minutes and seconds. For example, 300 seconds gives "05:00" and 90
                // seconds gives "01:30".
                string answer = t.ToString(@"mm\:ss");

                string[] options = { "Goal!", "What a strike!", "Team Player!" };

               
                // Picks one of the three prefixes at random for the success toast.
                Random rnd = new Random();
                string msg = options[rnd.Next(options.Length)] + " App unlocked for " + answer + " minutes.";
                // The flag is set before the refresh, so a timeout that arrives later finds it on.
                _rewardViewOn = true;
                await Refresh(msg);
            }
            else
            {
                var msg = "Unlock failed, please watch entire advert.";
                await Refresh(msg);
            }
        }
        else
        {
            await _dialogService.DisplayToast("Sorry, we could not load any ads at this time.", ToastDuration.Long,
                12);
        }
    }


    #endregion

    #region Commands

    /// <summary>
    /// An expression-bodied property, so each read creates a new Command. IsRefreshing is set
    /// around the awaited reload to drive the pull-to-refresh indicator.
    /// </summary>
    public ICommand RefreshCommand => new Command(async () =>
    {
        DD.T(this, "Refresh Command");
        IsRefreshing = true;

        await Refresh();

        IsRefreshing = false;
    });


    public async Task OnViewAdCommand(GameCoreSubViewModel game)
    {
        DD.DL("View Ad");
    }

    public async Task OnSubscribeCommand(GameCoreSubViewModel game)
    {
        DD.DL("Subscribe");
    }

    #endregion
}
