/*
 * Tests that drive the app the way a user does, through AppRun. Each test builds a fresh AppRun,
 * which gives it a new HOME and database and starts the fixture server on loopback. Most tests
 * then run the first sync. After that they act only through view-model commands, flyout menu
 * buttons, list-row taps and pull-to-refresh, then check the screen state, the stored Setting and
 * the rows the managers hold. The app works on background threads, so every check waits through
 * Until, UntilAsync, Refreshed or Toasted rather than reading at once. The game ids and counts
 * come from the shared fixtures.json; Open and NotOnTv record which of them the default lockdown
 * and settings leave visible.
 */
extern alias server;
using System.Text.RegularExpressions;
using Android.Content;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using LANBELIO.MAUI.Platform.Core.ViewModels;
using MauiHost;
using Plugin.MauiMTAdmob;
using Xunit;
using static LANBELIO.Tests.AppRun;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;

namespace LANBELIO.Tests;

/// <summary>The app's jobs, driven as a user drives them.</summary>
public class JobTests
{
    // Games of fixtures.json the lockdown leaves open (day 0, and football on day 1) and those
    // listing channel 140 (not on TV), which the default settings hide.
    static readonly int[] Open = { 50001, 50002, 50004, 50007 }, NotOnTv = { 50003, 50014, 50027 };

    /// <summary>
    /// Returns the single What's On game row with this id, skipping date headers. Single throws if
    /// the id is not listed, for example a NotOnTv game, so callers pass only ids that show.
    /// </summary>
    static GameCoreSubViewModel Row(MainViewModel main, int id) => Games(main.GameCollection).Single(r => r.GameId == id);

    [Fact]
    public async Task FirstSyncStoresTheServersData_ASecondSyncAsksOnlyForChanges()
    {
        using var run = new AppRun();
        await run.FirstSync();

        // No fixture edit was passed to AppRun, so the server serves this same file, and after the
        // first sync each table's count must match its fixture list.
        var data = server::LanbelioServer.FixtureData.Load(Path.Combine(AppContext.BaseDirectory, "fixtures.json"));
        Assert.Equal(data.Sports.Count, await run.Get<SportManager>().CountAsync());
        Assert.Equal(data.Teams.Count, await run.Get<TeamManager>().CountAsync());
        Assert.Equal(data.Competitions.Count, await run.Get<CompetitionManager>().CountAsync());
        Assert.Equal(data.Channels.Count, await run.Get<ChannelManager>().CountAsync());
        Assert.Equal(data.Games.Count, await run.Get<GameManager>().CountAsync());
        Assert.False(await run.Get<SyncManager>().IsFirstEverSyncAsync());

        // A second sync sends the stored LastSyncServer mark, so nothing newer should come back.
        // Concat<object> joins the five differently typed lists into one sequence for a single
        // Assert.Empty.
        var changes = await run.Get<DataManager>().SyncData((await run.Setting()).LastSyncServer, default);
        Assert.Empty(changes.Sports.Concat<object>(changes.Teams).Concat(changes.Competitions).Concat(changes.Channels).Concat(changes.Games));
    }

    [Fact]
    public async Task WhatsOnListsDateHeadersGameRowsAndLockedRows()
    {
        using var run = new AppRun();
        var main = await run.FirstSync();

        // ResetStatics sets FootballDays to 1, so reading 2 shows that the first sync replaced the
        // lockdown info with the server's.
        Assert.Equal(2, AppInfo.Current.LockdownSports.FootballDays); // from the server
        var rows = main.GameCollection.ToList();
        var games = Games(rows).ToList();
        // Every stored game is listed except the NotOnTv ones, which the default settings hide.
        Assert.Equal(await run.Get<GameManager>().CountAsync() - NotOnTv.Length, games.Count);
        Assert.DoesNotContain(games, g => NotOnTv.Contains(g.GameId));
        Assert.Equal(games.Select(g => g.GameDateTime).Order(), games.Select(g => g.GameDateTime));
        // A header opens each day, before that day's first game.
        var layout = games.SelectMany((g, i) => i == 0 || g.GameDateTime.Date != games[i - 1].GameDateTime.Date ? new[] { 0, g.GameId } : new[] { g.GameId });
        // layout holds a 0 before the first game and before each game whose date differs from the
        // previous game's. For games dated A, A, B it gives [0, g1, g2, 0, g3]. The rows, with
        // headers mapped to 0, must match it exactly.
        Assert.Equal(layout, rows.Select(r => r.RowType == GameCoreRowType.DateHeader ? 0 : r.GameId));
        var headers = rows.Where(r => r.RowType == GameCoreRowType.DateHeader).ToList();
        Assert.Equal(headers.Select(h => h.GameDateTime.ToString("dddd dd MMMM")), headers.Select(h => h.DateHeaderText));
        // AppRun sets TZ to UTC and no offset has been chosen, so every header shows a zero
        // offset.
        Assert.All(headers, h => Assert.Equal("GMT +0", h.DateHeaderTmzText));
        // Locked past the lockdown days; open rows carry their channels.
        Assert.Equal(Open, games.Where(g => g.RowType == GameCoreRowType.Game).Select(g => g.GameId));
        // 50007 is an open row, and its channel names come back in this order.
        Assert.Equal(new[] { "TNT Sports 1", "Amazon Prime Video" }, Row(main, 50007).ChannelsCollection.Select(c => c.Name));
        // Locked rows carry no channels, so a locked game does not show where it is broadcast.
        Assert.All(games.Where(g => g.RowType == GameCoreRowType.GameLocked), g => Assert.Empty(g.ChannelsCollection));
    }

    [Fact]
    public async Task SportFilterListsOnlyThatSport()
    {
        using var run = new AppRun();
        var main = await run.FirstSync();

        main.SportsSelectCommand.Execute(null);
        // The sport picker is opened first; setting the selected item then starts a refresh.
        // Refreshed waits for progress to reach 1 and for the busy overlay to go.
        await run.Refreshed(() => main.SportsSelectedItem = main.SportCollection.Single(s => s.Name == "Rugby League"));

        Assert.Equal(new[] { 50006, 50023, 50028 }, Games(main.GameCollection).Select(g => g.GameId)); // 50014 is not on TV
        // The pick is stored as CurrentSportId 2, so it lasts beyond the page.
        Assert.Equal(2, (await run.Setting()).CurrentSportId);
        Assert.Equal("game_core_listing_sporticon_rugbyl_2x", main.SelectedSportImage);
    }

    [Fact]
    public async Task PickingASportKeepsTheSyncState()
    {
        using var run = new AppRun();
        var main = await run.FirstSync();
        // LastSyncServer is read before the pick so the check below can compare against it.
        var synced = (await run.Setting()).LastSyncServer;

        main.SportsSelectCommand.Execute(null);
        await run.Refreshed(() => main.SportsSelectedItem = main.SportCollection.Single(s => s.Id == 1));

        Assert.Equal(synced, (await run.Setting()).LastSyncServer); // within the two-hour gap: no sync
    }

    [Fact]
    public async Task DateFilterListsOnlyThatDay()
    {
        using var run = new AppRun();
        var main = await run.FirstSync();
        // Single fails unless tomorrow is offered exactly once. DateTime.Today lines up with the
        // server's days because the phone's zone is UTC.
        var tomorrow = main.DateSelectCollection.Single(d => d.DateStart == DateTime.Today.AddDays(1));

        main.DateSelectCommand.Execute(null);
        await run.Refreshed(() => main.DateSelectedItem = tomorrow);

        Assert.Equal(new[] { 50005, 50006, 50007 }, Games(main.GameCollection).Select(g => g.GameId));
        Assert.Equal(new[] { tomorrow.DateText }, main.GameCollection.Where(r => r.RowType == GameCoreRowType.DateHeader).Select(r => r.DateHeaderText));
        Assert.Equal("navbariconscalendarnewon", main.DateSelectImage);
    }

    /// <summary>
    /// filter picks the favourites filter kind: "1" teams, "2" competitions, "3" channels, "4"
    /// sports. favourite is that kind's id; games is what the list shows once that item is marked.
    /// </summary>
    [Theory]
    [InlineData("1", 1001, new[] { 50002, 50013, 50019, 50024 })] // teams: Arsenal, home or away
    [InlineData("2", 103, new[] { 50007, 50029 })]                // competitions: Champions League
    [InlineData("3", 7, new[] { 50005, 50009, 50012, 50031 })]    // channels: Sky Sports F1
    [InlineData("4", 17, new[] { 50016, 50018, 50025 })]          // sports: Tennis
    public async Task FavouriteFilter_NoFavouritesShowsTheNoResultsView_FavouritesListTheirGames(string filter, int favourite, int[] games)
    {
        using var run = new AppRun();
        var main = await run.FirstSync();

        // With no favourites stored, the filter leaves nothing to show.
        await run.Refreshed(() => main.SportsFilterCommand.Execute(filter)); // the filter bar's button
        Assert.Empty(main.GameCollection);
        Assert.True(main.NoResultsFilterVisible);
        var chips = new[] { main.NoResultsTeamFilterVisible, main.NoResultsCompFilterVisible, main.NoResultsChannelFilterVisible, main.NoResultsSportFilterVisible };
        // Exactly one no-results chip shows, the one matching filter. For "3" the expected
        // sequence is false, false, true, false.
        Assert.Equal(Enumerable.Range(1, 4).Select(i => i.ToString() == filter), chips);

        // dynamic is used because the four managers share Get and SaveItemAsync by name but have
        // no common type shown, so the calls bind at run time.
        dynamic manager = filter switch { "1" => run.Get<TeamManager>(), "2" => run.Get<CompetitionManager>(), "3" => run.Get<ChannelManager>(), _ => run.Get<SportManager>() };
        var item = await manager.Get(favourite);
        item.Favourite = true;
        await manager.SaveItemAsync(item);
        // Saving through the manager starts no refresh of its own, so a pull rebuilds the list
        // with the new favourite.
        await run.Pull();
        Assert.Equal(games, Games(main.GameCollection).Select(g => g.GameId));
    }

    [Fact]
    public async Task TurningTheFilterOffHidesTheNoResultsView()
    {
        using var run = new AppRun();
        var main = await run.FirstSync();
        await run.Refreshed(() => main.SportsFilterCommand.Execute("1"));
        Assert.True(main.NoResultsFilterVisible);

        // Running the same filter command a second time turns the filter off.
        await run.Refreshed(() => main.SportsFilterCommand.Execute("1"));
        Assert.NotEmpty(main.GameCollection);
        Assert.False(main.NoResultsFilterVisible);
    }

    [Fact]
    public async Task PullToRefreshSyncsAgainAndCountsRefreshes()
    {
        using var run = new AppRun();
        var main = await run.FirstSync();
        var synced = (await run.Setting()).LastSync;

        await run.Pull();

        // The count is two after the first sync and one pull, both in the shown text and in the
        // stored stat.
        Assert.Equal("2", main.StatsAppRefreshes);
        Assert.Equal(2, (await run.Setting()).StatAppRefreshed);
        Assert.True((await run.Setting()).LastSync > synced); // forced past the two-hour gap
        Assert.Equal(Open, Games(main.GameCollection).Where(g => g.RowType == GameCoreRowType.Game).Select(g => g.GameId));
    }

    /// <summary>Taps the next open game to kick off and waits for its details.</summary>
    static async Task<GameDetailsViewModel> OpenNextGame(AppRun run, MainViewModel main)
    {
        // Picks the first open game still to come, compared with UtcNow because the phone is on
        // UTC. First throws if no such game remains.
        var row = Games(main.GameCollection).First(g => g.RowType == GameCoreRowType.Game && g.GameDateTime > DateTime.UtcNow);
        // The tap goes through the list view's own row-tap path on the top page, so the app's
        // handler is what opens the details.
        Tap(run.Top, row);
        var details = await run.Shown<GameDetailsViewModel>();
        // Both texts are filled once the details have loaded, so callers read settled values.
        await Until(() => details.GameWatchText != null && details.CountDownText != null);
        return details;
    }

    /// <summary>
    /// The two settings' Timezone values; -99 is treated below as a zero offset.
    /// </summary>
    [Theory]
    [InlineData(-99)]
    [InlineData(2)]
    public async Task GameDetailsShowTimeZoneCountdownAndChannels(int timezone)
    {
        using var run = new AppRun();
        var main = await run.FirstSync();
        await run.Save(s => s.Timezone = timezone);
        // The pull rebuilds What's On with the new offset.
        await run.Pull();

        var details = await OpenNextGame(run, main);
        var offset = timezone == -99 ? 0 : timezone;
        var kickOff = details.Game.GameDateTime;
        // Times shown are kick-off plus the offset. With 2, a 13:00 kick-off shows as 15:00.
        Assert.Equal(kickOff.AddHours(offset).ToString("HH:mm"), details.GameStartTimeText);
        Assert.Equal(kickOff.AddHours(offset).ToString("dddd dd MMMM"), details.DateHeaderText);
        Assert.Equal($"GMT +{offset}", details.TzText);
        var left = kickOff - DateTime.UtcNow;
        if (left.TotalDays >= 1)
            Assert.Equal("", details.CountDownText); // a day or more away: no countdown
        else
        {
            // Under a day away, the countdown reads "in H:MM:SS". The hours group is \d+ so it is
            // not zero-padded.
            var countdown = Regex.Match(details.CountDownText, @"^in (\d+):(\d\d):(\d\d)$");
            Assert.True(countdown.Success, details.CountDownText);
            var shown = new TimeSpan(int.Parse(countdown.Groups[1].Value), int.Parse(countdown.Groups[2].Value), int.Parse(countdown.Groups[3].Value));
            // The five seconds allowed cover the time between the page writing the text and this
            // check.
            Assert.InRange((left - shown).Duration().TotalSeconds, 0, 5);
        }
        // The page's channels must equal GameChannelCache's for this game, names in the same
        // order.
        var channels = await run.Get<GameChannelCache>().GetGameChannel(details.Game.GameId);
        Assert.NotEmpty(channels);
        Assert.Equal(channels.Select(c => c.Name), details.ChannelsCollection.Select(c => c.Name));
        // The view is counted asynchronously, so the stored stat is polled.
        await UntilAsync(async () => (await run.Setting()).StatGamesViewed == 1, "games viewed counted");

        await ((NavigationPage)run.Container.Detail).PopAsync();
        // Clearing the text after the pop and waiting 1.5 s shows the timer has stopped; a running
        // timer would have written a new text.
        details.CountDownText = null;
        await Task.Delay(1500);
        Assert.Null(details.CountDownText); // the countdown stops with the page
    }

    [Fact]
    public async Task WatchingAddsAndRemovesTheGameFromTheWatchList()
    {
        using var run = new AppRun();
        var main = await run.FirstSync();
        var details = await OpenNextGame(run, main);
        var game = details.Game.GameId;
        // A game not yet watched offers "Add to Watching".
        Assert.Equal("Add to Watching", details.GameWatchText);

        details.WatchCommand.Execute(null);
        await Until(() => details.GameWatchText == "Remove Watching");
        run.Menu("You're Watching");
        var watching = await run.Shown<GameWatchViewModel>();
        await Until(() => Games(watching.GameCollection).Any());
        Assert.Equal(new[] { game }, Games(watching.GameCollection).Select(g => g.GameId));

        // Tapping the watch list's only row opens the same game's details again.
        Tap(run.Top, Games(watching.GameCollection).Single());
        details = await run.Shown<GameDetailsViewModel>();
        await Until(() => details.GameWatchText == "Remove Watching");
        details.WatchCommand.Execute(null);
        await Until(() => details.GameWatchText == "Add to Watching");
        await run.Toasted("Removed from Watching");
        details.WatchCommand.Execute(null); // watched again, then removed again
        await Until(() => details.GameWatchText == "Remove Watching");
        // Watching the game also sets its Favourite flag in GameManager.
        Assert.True((await run.Get<GameManager>().Get(game)).Favourite);
        details.WatchCommand.Execute(null);
        await Until(() => details.GameWatchText == "Add to Watching");
        await ((NavigationPage)run.Container.Detail).PopAsync();
        // Back on the watch list, it reloads and now holds no rows.
        await Until(() => run.Top.BindingContext == watching && !watching.GameCollection.Any());
        // The GameWatch row remains with Watching false. A missing row would throw here and fail
        // the test.
        Assert.False((await run.Get<GameWatchManager>().GetGameWatchByGameId(game)).Watching);
    }

    /// <summary>
    /// Per these cases, AlertTimeBefore 1 gives 60 minutes and 1015 gives 15. The settings test
    /// stores "30 minutes" as 1030.
    /// </summary>
    [Theory]
    [InlineData(1, 60)]       // hours
    [InlineData(1015, 15)]    // minutes
    public async Task AddToCalendarAsksTheCalendarToInsertTheGame(int alertTimeBefore, int minutes)
    {
        using var run = new AppRun();
        var main = await run.FirstSync();
        await run.Save(s => s.AlertTimeBefore = alertTimeBefore);
        var details = await OpenNextGame(run, main);

        details.AlertCommand.Execute(null);
        // The calendar insert goes out as an intent started on AppRun's activity; exactly one is
        // expected.
        await Until(() => run.Activity.StartedIntents.Count == 1);

        var intent = run.Activity.StartedIntents[0];
        Assert.Equal(Intent.ActionInsert, intent.Action);
        Assert.Equal("content://com.android.calendar/events", intent.Data.ToString());
        Assert.Equal($"{details.Game.HomeTeamName} vs {details.Game.AwayTeamName}", intent.Extras["title"]);
        // beginTime is kick-off in Unix milliseconds, with GameDateTime read as UTC.
        Assert.Equal(new DateTimeOffset(details.Game.GameDateTime, TimeSpan.Zero).ToUnixTimeMilliseconds(), intent.Extras["beginTime"]);
        Assert.Equal(minutes, intent.Extras["minutes"]);
        await UntilAsync(async () => (await run.Setting()).StatCalendarAdded == 1, "calendar entry counted");
    }

    [Theory]
    [InlineData("Favourite Sports", "foot", "Football")]
    [InlineData("Favourite Teams", "arsen", "Arsenal")]
    [InlineData("Favourite Competitions", "wimble", "Wimbledon")]
    [InlineData("Favourite Channels", "bbc", "BBC One")]
    public async Task FavouritesPageSearchesTogglesAndMarksFavourites(string menu, string search, string name)
    {
        using var run = new AppRun();
        await run.FirstSync();
        run.Menu(menu);
        await Until(() => run.Top.BindingContext is FavouriteBaseModel);
        dynamic model = run.Top.BindingContext;
        var page = run.Top;
        // Waiting for more than one entry lets the search below show that it narrows the list.
        await Until(() => model.FavCollection.Count > 1);
        int all = model.FavCollection.Count;

        // Typing in the search bar filters the list to the single entry named name.
        page.GetVisualTreeDescendants().OfType<SearchBar>().Single().Text = search;
        await Until(() => model.FavCollection.Count == 1);
        FavouriteSubViewModel item = model.FavCollection[0];
        Assert.Equal(name, item.Name);
        // A tap toggles the entry: it shows as selected and is stored as a favourite.
        Tap(page, item);
        await Until(() => item.Selected);
        Assert.True(await IsFavourite(run, menu, item.Id));

        page.GetVisualTreeDescendants().OfType<SearchBar>().Single().Text = "";
        // Clearing the search brings back the full count.
        await Until(() => model.FavCollection.Count == all);
        // ToggleFavourites then lists only favourites, which is just the one marked, and the
        // button reads "Show All".
        model.ToggleFavourites.Execute(null);
        await Until(() => model.FavCollection.Count == 1);
        Assert.Equal("Show All", (string)model.FavToggleText);
        item = model.FavCollection[0];
        // Tapping the same entry again unmarks it.
        Tap(page, item);
        await Until(() => !item.Selected);
        Assert.False(await IsFavourite(run, menu, item.Id));
    }

    /// <summary>
    /// Maps the menu text to its manager. Any other text falls to channels, which is how "Favourite
    /// Channels" is served.
    /// </summary>
    static async Task<bool> IsFavourite(AppRun run, string menu, int id) => menu switch
    {
        "Favourite Sports" => (await run.Get<SportManager>().Get(id)).Favourite,
        "Favourite Teams" => (await run.Get<TeamManager>().Get(id)).Favourite,
        "Favourite Competitions" => (await run.Get<CompetitionManager>().Get(id)).Favourite,
        _ => (await run.Get<ChannelManager>().Get(id)).Favourite,
    };

    [Fact]
    public async Task SettingsStoreTheUsersChoices()
    {
        using var run = new AppRun();
        // Only Started, no sync: the settings page works before any data arrives.
        await run.Started();
        run.Menu("Settings");
        var settings = await run.Shown<SettingsViewModel>();
        await Until(() => settings.CurrentTimeZone == "System TimeZone");
        Assert.Equal("1 hour", settings.CurrentAlertTime);

        // Answering Cancel first checks that a cancelled sheet changes nothing. Dialogs records
        // each dialog ending in "-> " plus the answer.
        HostStandIns.AnswerActionSheet = (title, options) => "Cancel";
        settings.TimeZoneCommand.Execute(null);
        await Until(() => HostStandIns.Dialogs.LastOrDefault()?.EndsWith("-> Cancel") == true);
        // From here sheets are answered by title; any other title, the remove-before sheet, gets
        // "> 3 hours ago".
        HostStandIns.AnswerActionSheet = (title, options) => title switch
        {
            "GMT Offset" => "GMT +2", "Alert Time" => "30 minutes", "Size Mode" => "Larger", _ => "> 3 hours ago"
        };
        settings.TimeZoneCommand.Execute(null);
        await Until(() => settings.CurrentTimeZone == "GMT +2");
        settings.AlertTimeCommand.Execute(null);
        await Until(() => settings.CurrentAlertTime == "30 minutes");
        settings.SizeModeCommand.Execute(null);
        await Until(() => settings.CurrentSizeMode == "Larger");
        settings.RemoveCommand.Execute(null);
        await Until(() => settings.CurrentRemoveBefore == "> 3 hours ago");
        settings.RemoveLiveChecked = false;
        await UntilAsync(async () => !(await run.Setting()).RemoveNonTvGames);
        settings.GameRowStyleChecked = false;
        await UntilAsync(async () => (await run.Setting()).GameCoreDisplayType == 0);
        // Consent is granted first so that the reset has something to clear.
        await CrossMauiMTAdmob.Current.RequestConsentAsync();
        settings.ResetGDPRCommand.Execute(null);
        await run.Toasted("Ads Consent Reset");

        var s = await run.Setting();
        // The stored result: Timezone 2, 30 minutes as 1030, Larger as 2, RemoveBefore 3, both
        // switches off, and ShownAdsConsent false after the reset.
        Assert.Equal((2, 1030, 2, 3, false, 0, false), (s.Timezone, s.AlertTimeBefore, s.CoreSizeMode, s.RemoveBefore, s.RemoveNonTvGames, s.GameCoreDisplayType, s.ShownAdsConsent));
        // AppInfo holds the size mode and row style in memory as well.
        Assert.Equal((2, 0), (AppInfo.Current.CoreSizeMode, AppInfo.Current.CurrentGameCoreRowStyle));
        Assert.False(CrossMauiMTAdmob.Current.CanRequestAds);

        // The diagnostics mail is captured in Emails, and its body reports the subscription flag.
        settings.SendDiagnosticsCommand.Execute(null);
        await Until(() => HostStandIns.Emails.Count == 1);
        Assert.Equal("FixtureGuide Diagnostics", HostStandIns.Emails[0].Subject);
        Assert.Equal(new[] { "team@fixtureguide.example" }, HostStandIns.Emails[0].To);
        Assert.Contains("SBS: False", HostStandIns.Emails[0].Body);
    }

    [Fact]
    public async Task SubscriptionPageWithNothingPaid_SubscribeFails()
    {
        using var run = new AppRun();
        var main = await run.FirstSync();

        // 50006 is past the lockdown, so its row is locked and offers Subscribe.
        Row(main, 50006).SubscribeCommand.Execute(null); // a locked row's Subscribe button
        var subscribe = await run.Shown<SubscribeViewModel>();
        await Until(() => subscribe.SubscribeButtonText == "Subscribe Now");
        Assert.Equal("'Subscribe Now' to get access to all fixtures.", subscribe.Line1Text);
        Assert.Equal("No Advertising, No Waiting. All for only COST per year.", subscribe.Line2Text);
        Assert.False(subscribe.ManageSubsVisible);

        // Nothing can be bought through the billing plugin here, so the purchase fails. A toast
        // shows, Sbs stays false, and SubscribeError starts with the exception's name.
        subscribe.SubscribeCommand.Execute(null);
        await run.Toasted("Subscription Failed.  Please check connection and try again.");
        var setting = await run.Setting();
        Assert.False(setting.Sbs);
        Assert.StartsWith("PurchaseSubscriptionException", setting.SubscribeError);
    }

    [Fact]
    public async Task RewardedAdUnlocksTheLockedRowsUntilTheRewardRunsOut()
    {
        // The edit cuts the reward time to 6 seconds so the unlock runs out within the test.
        // Replace needs the exact text; if it does not match, nothing changes and the last wait
        // times out.
        using var run = new AppRun(json => json.Replace("\"timeSecondsPerRewardAd\": 300", "\"timeSecondsPerRewardAd\": 6"));
        var main = await run.FirstSync();
        // Tapping a locked row brings up the ads form.
        Tap(run.Top, Row(main, 50006));
        await Until(() => main.FirstShowAdsFormVisible);

        main.FirstShowButtonCommand.Execute(null); // consent, then an ad: none to be had
        await run.Toasted("Sorry, we could not load any ads at this time.");
        Assert.Equal(Open, Games(main.GameCollection).Where(g => g.RowType == GameCoreRowType.Game).Select(g => g.GameId));

        // The next LoadRewarded succeeds, and showing the ad raises the reward and then the close.
        CrossMauiMTAdmob.Current.GiveTestRewardedAd(earnsReward: true);
        Tap(run.Top, Row(main, 50006));
        // The reward starts a refresh whose busy overlay reads "App unlocked".
        await Until(() => main.IsBusy && main.IsBusyLine1.Contains("App unlocked"));
        await run.Pull(); // both ignored while the reward's refresh still runs
        await run.Pull();
        await Until(() => main.IsBusyProgressAmount == 1 && !main.IsBusy, what: "reward refresh");
        // Two refreshes: the first sync and the reward's. The ignored pulls are not counted.
        Assert.Equal(2, (await run.Setting()).StatAppRefreshed);
        Assert.All(Games(main.GameCollection), g => Assert.Equal(GameCoreRowType.Game, g.RowType));
        Assert.NotEmpty(Row(main, 50006).ChannelsCollection);
        // An empty action makes Refreshed wait for the refresh the app starts itself when the
        // reward ends. 20 s covers the 6 s reward plus the refresh.
        await run.Refreshed(() => { }, 20000); // the reward runs out
        Assert.Equal(Open, Games(main.GameCollection).Where(g => g.RowType == GameCoreRowType.Game).Select(g => g.GameId));
    }

    [Fact]
    public async Task MenuEntriesSwapTheDetail_TheSameEntryAgainOnlyClosesTheMenu()
    {
        using var run = new AppRun();
        await run.Started();
        foreach (var (text, model) in new[] {
            ("You're Watching", typeof(GameWatchViewModel)), ("Favourite Sports", typeof(FavouriteSportsViewModel)),
            ("Favourite Teams", typeof(FavouriteTeamsViewModel)), ("Favourite Competitions", typeof(FavouriteCompsViewModel)),
            ("Favourite Channels", typeof(FavouriteChannelsViewModel)), ("Settings", typeof(SettingsViewModel)),
            ("About Us", typeof(AboutUsViewModel)), ("Terms & Conditions", typeof(TermsViewModel)),
            ("My Account", typeof(LoginViewModel)), ("What's On", typeof(MainViewModel)) })
        {
            run.Menu(text);
            Assert.IsType(model, run.Top.BindingContext);
            // The page type's name follows the model's, with "ViewModel" swapped for "Page".
            Assert.Equal(model.Name.Replace("ViewModel", "Page"), run.Top.GetType().Name);
            Assert.False(run.Container.IsPresented);
        }

        var detail = run.Container.Detail;
        run.Menu("What's On");
        // Picking the current entry again keeps the same Detail instance and only closes the menu.
        Assert.Same(detail, run.Container.Detail);
        Assert.False(run.Container.IsPresented);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task UpsellPromptsAReviewOrASubscription(bool subscribed)
    {
        using var run = new AppRun();
        var main = await run.FirstSync();
        // The stats are set so both prompts are due: 100 refreshes, 25 games viewed, a review last
        // asked 61 days ago, a subscription last asked 31 days ago, and a subscription 16 days
        // old.
        await run.Save(s =>
        {
            (s.StatAppRefreshed, s.Sbs, s.SDate, s.SExpiryDate) = (100, subscribed, DateTime.Now.AddDays(-16), DateTime.UtcNow.AddDays(300));
            (s.StatGamesViewed, s.StatLastReviewAskedFor, s.StatLastSubsAskedFor) = (25, DateTime.Now.AddDays(-61), DateTime.Now.AddDays(-31));
        });
        await run.Pull();

        Assert.Equal(subscribed, main.StatsShowReview);
        Assert.Equal(!subscribed, main.StatsShowSubs);
        var setting = await run.Setting();
        // The shown prompt's asked-for time is set to now, within the last minute.
        Assert.InRange((subscribed ? setting.StatLastReviewAskedFor : setting.StatLastSubsAskedFor) - DateTime.Now, TimeSpan.FromMinutes(-1), TimeSpan.Zero);
        if (subscribed)
        {
            main.ReviewCommand.Execute(null);
            // The review command opens the store page as a started intent, and the prompt hides.
            Assert.Equal("https://play.google.com/store/apps/details?id=com.example.sportslistings", run.Activity.StartedIntents.Single().Data.ToString());
            Assert.False(main.StatsShowReview);
        }
        else
        {
            main.SubscribeNowCommand.Execute(null);
            await run.Shown<SubscribeViewModel>();
            Assert.False(main.StatsShowSubs);
        }
    }

    [Fact]
    public async Task LoginSignsInAsUserOne()
    {
        using var run = new AppRun();
        await run.Started();
        run.Menu("My Account");
        var login = await run.Shown<LoginViewModel>();
        login.LoginCommand.Execute(null);
        await run.Toasted("Auto login as User Id 1");
    }

    [Theory]
    [InlineData(1)] // before today: DeleteOldGames
    [InlineData(8)] // past the garbage collection's seven days
    public async Task SyncRemovesOldGamesAndOldWatches(int daysAgo)
    {
        using var run = new AppRun();
        var main = await run.FirstSync();
        // Noon, daysAgo days before today in UTC. 90001 is not a fixture id, so only this test
        // adds it.
        var old = DateTime.UtcNow.Date.AddDays(-daysAgo).AddHours(12);
        await run.Get<GameManager>().InsertItemAsync(new Game { ID = 90001, SportId = 1, Status = 1, GameDateTime = old, ChannelIdCSV = "2" });
        await run.Get<GameWatchManager>().SaveItemAsync(new GameWatch { GameId = 90001, Watching = true, GameDateTime = old });
        // A live watch on fixture game 50002 with a wrong home team name, which the sync should
        // refresh.
        await run.Get<GameWatchManager>().SaveItemAsync(new GameWatch { GameId = 50002, Watching = true, GameDateTime = DateTime.UtcNow.Date.AddHours(12.5), HomeTeamName = "Old" });

        await run.Pull();

        Assert.Null(await run.Get<GameManager>().Get(90001));
        Assert.Null(await run.Get<GameWatchManager>().GetGameWatchByGameId(90001));
        // The sync removed the old game and its watch but kept this watch, correcting its name
        // from the fixture.
        Assert.Equal("Arsenal", (await run.Get<GameWatchManager>().GetGameWatchByGameId(50002)).HomeTeamName);
    }
}
