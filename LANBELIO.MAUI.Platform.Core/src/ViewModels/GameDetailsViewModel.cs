/*
 * Backs the game details page. Init takes the game passed in and builds the kick-off time, date
 * header and GMT offset texts from the user's setting, loads the game's channels from the cache,
 * sets the watch and calendar button texts, and counts the view. A one-second timer rewrites the
 * countdown text: Init starts it, and the page starts it when it appears and stops it when it
 * disappears. WatchCommand toggles a stored watch record and copies its state onto the saved
 * game's Favourite flag, and AlertCommand hands an Android calendar insert intent to the current
 * activity. Both commands end with RefreshUx, so the button texts follow the stored state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Android.Content;
using Android.Provider;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using CommunityToolkit.Maui.Core;
namespace LANBELIO.MAUI.Platform.Core.ViewModels
{
    public class GameDetailsViewModel : BaseViewModel
    {
        private string _gameWatchText;

        public string GameWatchText
        {
            get => _gameWatchText;
            set
            {
                // Equal values, compared ordinally, return early so bindings get no redundant
                // change notification; the other setters follow the same pattern.
                if (string.Equals(_gameWatchText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _gameWatchText = value;
                RaisePropertyChanged();
            }
        }

        private string _addToCalendarText;

        public string AddToCalendarText
        {
            get => _addToCalendarText;
            set
            {
                if (string.Equals(_addToCalendarText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _addToCalendarText = value;
                RaisePropertyChanged();
            }
        }

        private string _countDownText;

        public string CountDownText
        {
            get => _countDownText;
            set
            {
                if (string.Equals(_countDownText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _countDownText = value;
                RaisePropertyChanged();
            }
        }

        private string _dateHeaderText;

        public string DateHeaderText
        {
            get => _dateHeaderText;
            set
            {
                if (string.Equals(_dateHeaderText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _dateHeaderText = value;
                RaisePropertyChanged();
            }
        }

        private string _gameStartTimeText;

        public string GameStartTimeText
        {
            get => _gameStartTimeText;
            set
            {
                if (string.Equals(_gameStartTimeText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _gameStartTimeText = value;
                RaisePropertyChanged();
            }
        }

        private string _tzText;

        public string TzText
        {
            get => _tzText;
            set
            {
                if (string.Equals(_tzText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _tzText = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Starts visible; Init hides it only for NoneTeam games.
        /// </summary>
        private bool _vsVisible = true;

        public bool VsVisible
        {
            get => _vsVisible;
            set
            {
                if (_vsVisible == value)
                {
                    return;
                }

                _vsVisible = value;
                RaisePropertyChanged();
            }
        }

        private GameCoreSubViewModel _game;

        public GameCoreSubViewModel Game
        {
            get => _game;
            set
            {
                if (Equals(_game, value))
                {
                    return;
                }

                _game = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Kick-off moved by the user's offset setting, for the date header.
        /// </summary>
        private DateTime _gmtLocalDateTime;

        private ObservableCollection<ChannelSubViewModel> _channelsCollection = new ObservableCollection<ChannelSubViewModel>();

        public ObservableCollection<ChannelSubViewModel> ChannelsCollection
        {
            get => _channelsCollection;
            set
            {
                if (Equals(_channelsCollection, value))
                {
                    return;
                }

                _channelsCollection = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Drives the countdown, ticking once a second from Init onward while the page is shown.
        /// </summary>
        private readonly System.Timers.Timer _countdownTimer = new System.Timers.Timer();

        private readonly GameChannelCache _gameChannelCache;
        private readonly GameManager _gameManager;
        private readonly GameWatchManager _gameWatchManager;
        private readonly SettingManager _settingManager;
        private readonly IErrorLogService _errorLogService;
        private readonly IDialogService _dialogService;

        public GameDetailsViewModel(GameChannelCache gameChannelCache,
                                    GameManager gameManager,
                                    GameWatchManager gameWatchManager,
                                    SettingManager settingManager,
                                    IErrorLogService errorLogService, IDialogService dialogService)
        {
            Title = "Game Details";
            _gameChannelCache = gameChannelCache;
            _gameManager = gameManager;
            _gameWatchManager = gameWatchManager;
            _settingManager = settingManager;
            _errorLogService = errorLogService;
            _dialogService = dialogService;
        }

        /// <summary>
        /// Runs as async void, so callers cannot await it and any exception is only logged below.
        /// The steps are ordered: settings are read before any time text is built, channels are
        /// loaded before RefreshUx, and the view count is added last.
        /// </summary>
        public override async void Init(object initData)
        {
            try
            {
                base.Init(initData);

                // initData must be a GameCoreSubViewModel. Any other type throws here, and null
                // fails on the next line; in both cases the catch below logs the error.
                Game = (GameCoreSubViewModel) initData;

                DD.T($"Loading Game {Game.GameId} {Game.HomeTeamName}");

                var setting = await _settingManager.GetSetting();

                // The header date uses the setting-shifted time, while the countdown below uses
                // the raw UTC kick-off.
                _gmtLocalDateTime = Game.GameDateTime.WithSettingOffset(setting);

                GameStartTimeText = Game.GameTimeOffset;
                DateHeaderText = _gmtLocalDateTime.GameDateSectionFormat();

                double tzOffset = setting.GetBaseOffset(Game.GameDateTime);

                // The sign is chosen here and the magnitude is printed as a plain double, so -5
                // gives "GMT -5", 5.5 gives "GMT +5.5" and 0 gives "GMT +0".
                TzText = $"GMT {(tzOffset < 0 ? "-" : "+")}{Math.Abs(tzOffset)}";
                
                if (Game.GameTypeId == (int)GameTypeId.NoneTeam)
                {
                    VsVisible = false;
                }

                // The timer starts before channels load, so the countdown keeps ticking even if a
                // later step throws.
                CreateCountdownTimer();

                await RefreshChannels();

                DD.T("Channels");
                foreach (var c in ChannelsCollection)
                {
                    DD.T($"{c.ChannelId} - {c.ChannelSource}");
                }

                await RefreshUx();

                // This line is reached only when every earlier step succeeds, so a failed load is
                // not counted as a view.
                var gamesViewedCount = await _settingManager.AddGamesViewed();
                DD.T($"App Games Viewed: {gamesViewedCount}");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // The error is tagged with the class and method name so the log shows where it
                // came from.
                await _errorLogService.LogErrorAsync(e, new List<string>() { nameof(GameDetailsViewModel) + "::" + nameof(Init) });
            }

        }

        /// <summary>
        /// The calendar text is always reset. The watch text depends on the stored record: it reads
        /// "Remove Watching" only when a record exists and Watching is true, and "Add to Watching"
        /// otherwise.
        /// </summary>
        private async Task RefreshUx()
        {
            AddToCalendarText = "Add to Calendar";
            
            var gameWatch = await _gameWatchManager.GetGameWatchByGameId(Game.GameId);

            if (gameWatch != null)
            {
                DD.T(this, "Existing game watch");
                GameWatchText = gameWatch.Watching ? "Remove Watching" : "Add to Watching";
            }
            else
            {
                GameWatchText = "Add to Watching";
            }

        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Starting the timer again resumes the countdown when the page returns; the timer was
            // already enabled by Init.
            _countdownTimer.Start();
        }

        protected override void ViewIsDisappearing(object sender, EventArgs e)
        {
            base.ViewIsDisappearing(sender, e);
            // Stopping the timer while the page is hidden keeps CountDownText from updating off
            // screen.
            _countdownTimer.Stop();
        }

        private async Task RefreshChannels()
        {
            await Game.ProcessChannelsFromCache(_gameChannelCache);

            // The cached channels are copied into a new collection and the property is replaced,
            // which raises the change notification for the whole list.
            ChannelsCollection = new ObservableCollection<ChannelSubViewModel>(Game.ChannelsCollection);
        }

        private void CreateCountdownTimer()
        {
            _countdownTimer.Elapsed += OnTimedEvent;
            _countdownTimer.Interval = 1000;
            _countdownTimer.AutoReset = true; // Takes care of it repeating
            // Setting Enabled to true starts the timer at once; the first tick fires one second
            // later.
            _countdownTimer.Enabled = true;
        }

        /// <summary>
        /// Called on each timer tick. Example: 3 h 5 min 9 s before kick-off gives "in 3:05:09"; a
        /// gap of a day or more gives an empty text; at or after kick-off the text is "Kicked Off".
        /// </summary>
        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            // The kick-off is stored in UTC, so it is compared with the UTC clock whatever time
            // zone the setting shows it in.
            var timeSpan = Game.GameDateTime - DateTime.UtcNow;

            // The text is cleared first, so when the kick-off is a day or more away the text stays
            // empty.
            CountDownText = "";

            if (timeSpan.Ticks > 0)
            {
                if (timeSpan.Days < 1)
                {
                    CountDownText = $"in {timeSpan.Hours}:{timeSpan.ToString("mm")}:{timeSpan.ToString("ss")}";
                }
            }
            else
            {
                CountDownText = "Kicked Off";
            }
        }

        /// <summary>
        /// Each read of the property builds a new Command. The calendar intent is launched before
        /// the counter is added and the texts are refreshed.
        /// </summary>
        public ICommand AlertCommand => new Command(async () =>
        {
            DD.T("Alert Command");

            await CreateMatchEvent();
            
            var count = await _settingManager.AddCalendarAdded();
            DD.T($"Calendar Added: {count}");

            await RefreshUx();
        }
        );

        public ICommand WatchCommand => new Command(async () =>
        {
            DD.T("Watch Command");

            var gameWatch = await _gameWatchManager.GetGameWatchByGameId(Game.GameId);

            // The stored game is loaded so its Favourite flag can be kept in step with the watch
            // state.
            var game = await _gameManager.Get(Game.GameId);

            // With no watch record yet, a record is created with watching on, and no toast is
            // shown on this path.
            if (gameWatch == null)
            {
                await CreateGameWatchAsync(true);
                game.Favourite = true;
            }
            else
            {
                gameWatch.Watching = !gameWatch.Watching;

                if (gameWatch.Watching)
                {
                    await _dialogService.DisplayToast("Added to Watching", ToastDuration.Short, 12);
                }
                else
                {
                    await _dialogService.DisplayToast("Removed from Watching", ToastDuration.Short, 12);
                }

                await _gameWatchManager.SaveItemAsync(gameWatch);
                // Favourite copies the toggled state, so it ends up equal to the saved record's
                // Watching flag.
                game.Favourite = gameWatch.Watching;
            }

            // The game is saved on both paths, after the watch record has been written.
            await _gameManager.SaveItemAsync(game);

            var count = await _settingManager.YourWatchingAdded();
            DD.T($"Your Watching Added: {count}");

            await RefreshUx();

        }
        );

        /// <summary>
        /// Copies the game's details into a new record and saves it, so the record keeps its own
        /// snapshot of the fixture.
        /// </summary>
        private async Task<GameWatch> CreateGameWatchAsync(bool watching = true)
        {
            var newgameWatch = new GameWatch()
            {
                GameId = Game.GameId,
                Watching = watching,
                HomeTeamName = Game.HomeTeamName,
                AwayTeamName = Game.AwayTeamName,
                GameDateTime = Game.GameDateTime,
                FixtureText = Game.FixtureText,
                GameTypeId = Game.GameTypeId,
                GameDateTimeTBC = Game.GameDateTimeTBC,
                SportId = Game.SportId
            };

            await _gameWatchManager.SaveItemAsync(newgameWatch);

            DD.T("Game Watch Created" + newgameWatch.GameId.ToString());

            return newgameWatch;
        }

        #region Android Specific
        /// <summary>
        /// Collects the channel display names in collection order; the calendar event joins them as
        /// its location.
        /// </summary>
        List<string> GetChannelNames(GameCoreSubViewModel gm)
        {
            var names = new List<string>();

            foreach (var ch in gm.ChannelsCollection)
            {
                names.Add(ch.Name);
            }

            return names;
        }

        /// <summary>
        /// The four listed values map to 5, 10, 15 and 30 minutes. Any other value is multiplied by
        /// 60, so 2 gives 120 and 0 gives 0.
        /// </summary>
        private int AlertTimeSettingsToMinutes(int alertTimeBefore)
        {
            switch (alertTimeBefore)
            {
                case 1005:
                    return 5;
                case 1010:
                    return 10;
                case 1015:
                    return 15;
                case 1030:
                    return 30;
                default:
                    return alertTimeBefore * 60;
            }
        }

        private async Task CreateMatchEvent()
        {
            var setting = await _settingManager.GetSetting();

            var tzLocal = TimeZoneInfo.Local;

            // ConvertTimeFromUtc reads the stored kick-off as UTC and returns local time for the
            // device's zone.
            var gameDateLocal = TimeZoneInfo.ConvertTimeFromUtc(Game.GameDateTime, tzLocal);

            // Logs the local start time and the alarm time, which is the start minus the mapped
            // minutes.
            DD.DL(this, $"Create [Localised GMT] Calendar Entry at {gameDateLocal} with Alarm modified by {setting.AlertTimeBefore} at {gameDateLocal.AddMinutes(-AlertTimeSettingsToMinutes(setting.AlertTimeBefore))} [GMTOffsetFromSettings: {DateTime.Now}]");

            // The stage name is appended in brackets only when it is not null or empty.
            var description = $"https://www.fixtureguide.example - {Game.HomeTeamName} vs {Game.AwayTeamName} {Game.CompetitionName}{(!string.IsNullOrEmpty(Game.StageName) ? "(" + Game.StageName + ")" : "")}";

            var intent = new Intent(Intent.ActionInsert, ContentUris.WithAppendedId(CalendarContract.Events.ContentUri, Game.GameId));
            intent.SetData(CalendarContract.Events.ContentUri);

            // The local time is turned back into UTC epoch milliseconds, which is the unit the
            // calendar extras use.
            intent.PutExtra("beginTime", ToUnixTimeMillis(gameDateLocal));
            // Duration for 2 Hours

            intent.PutExtra("endTime", ToUnixTimeMillis(gameDateLocal.AddHours(2)));
            // endTime is the start plus two hours, and allDay is false, so the event is a timed
            // two-hour block.
            intent.PutExtra("allDay", false);
            // When the game has no channels, the location is an empty string.
            intent.PutExtra("eventLocation", string.Join(", ", GetChannelNames(Game)));

            intent.PutExtra("description", description);

            var eventName = Game.HomeTeamName + " vs " + Game.AwayTeamName;

            if (Game.GameTypeId == (int)GameTypeId.NoneTeam)
            {
                // For NoneTeam games the fixture text replaces the home-vs-away title, matching the
                // hidden "vs" on screen.
                eventName = Game.FixtureText;
            }

            intent.PutExtra("title", eventName);

            //BUSY = 0
            //AVAILABLE = 1
            //TENTATIVE = 2
            intent.PutExtra("availability", 0);

            intent.PutExtra("event_id", Game.GameId);

            // The reminder uses the same minute mapping as the log line above.
            intent.PutExtra("minutes", AlertTimeSettingsToMinutes(setting.AlertTimeBefore));

            // The intent needs a current activity to start from; the calendar app then handles the
            // insert.
            Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.StartActivity(intent);
        }

        public static long ToUnixTimeMillis(DateTime date)
        {
            // Example: a UTC time one second after 1970-01-01 00:00 gives 1000. A local or
            // unspecified Kind is converted to UTC first.
            return (long) (date.ToUniversalTime() - DateTime.UnixEpoch).TotalMilliseconds;
        }

        #endregion

    }
}
