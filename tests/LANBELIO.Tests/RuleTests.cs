/*
 * Checks the app's rules through services taken from a windowless AppRun: game and watch
 * filtering, sport lockdown days, time-zone offsets, channel text, sport data, sync timing,
 * subscription checks and upsell thresholds. One AppRun is built by the class fixture and shared
 * by every test, and each test's constructor resets statics before using it. Settings saved
 * through Save stay in that shared run, so each test sets the values it reads. The sync test
 * builds its own AppRun so it starts with no sync history.
 */
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;
using LANBELIO.MAUI.Shared.Models;
using Plugin.InAppBilling;
using Xunit;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;

namespace LANBELIO.Tests;

/// <summary>The rules the jobs rest on, through the app's services (no window).</summary>
public class RuleTests : IClassFixture<RuleTests.App>
{
    /// <summary>
    /// Class fixture: xUnit creates it once for the test class and disposes it, and with it the
    /// shared AppRun, after the last test.
    /// </summary>
    public sealed class App : IDisposable
    {
        public AppRun Run { get; } = new(window: false);
        // Made now, while HOME and LANBELIO_API_URL are this run's (a test's own AppRun changes them).
        public App() { Run.Get<DataManager>(); Run.Get<LANBELIO.MAUI.Platform.Core.Interfaces.ICoreDatabaseService>(); }
        public void Dispose() => Run.Dispose();
    }

    readonly AppRun _run;
    public RuleTests(App app)
    {
        // Runs before every test; statics are reset each time while the AppRun itself is reused.
        AppRun.ResetStatics();
        _run = app.Run;
    }

    /// <summary>
    /// Noon is tomorrow at 12:00 on the UTC date, so it is always in the future. Early is 90
    /// minutes before now, which falls on the previous UTC day only during the day's first 90
    /// minutes.
    /// </summary>
    static readonly DateTime Noon = DateTime.UtcNow.Date.AddDays(1).AddHours(12), Early = DateTime.UtcNow.AddMinutes(-90);

    /// <summary>
    /// Status defaults to 1; Listing's comment treats status 0 as not live.
    /// </summary>
    static Game G(int id, int sport, int comp, int home, int away, string channels, DateTime time, int status = 1) =>
        new() { ID = id, SportId = sport, Competitionid = comp, HomeTeamId = home, AwayTeamId = away, ChannelIdCSV = channels, GameDateTime = time, Status = status };

    // 1-3, 7, 8 pass the default filter; 4 is past MaxSportId, 5 not live (status), 6 before today.
    static List<Game> Listing() => new()
    {
        G(3, 2, 201, 2001, 2002, "1,3", Noon.AddHours(2)), G(1, 1, 101, 1001, 1002, "2", Noon),
        G(2, 1, 102, 1005, 1006, "140", Noon.AddHours(1)), G(4, 41, 4101, 0, 0, "2", Noon),
        G(5, 1, 101, 1001, 1003, "2", Noon, status: 0), G(6, 3, 301, 3001, 3002, "3", DateTime.UtcNow.Date.AddMinutes(-1)),
        G(7, 4, 401, 4001, 4002, "6,140", Noon.AddHours(5)), G(8, 1, 101, 1003, 1004, "2", Early),
    };

    /// <summary>
    /// Expected IDs are in start-time order (8 Early, 1 Noon, 2 +1h, 3 +2h, 7 +5h), not listing
    /// order, so the manager also sorts. In "channels", game 6 also carries channel 3 but is
    /// already out for being before today. In "not on TV hidden", the games dropped are 2 and 7,
    /// the two that list channel 140.
    /// </summary>
    [Theory]
    [InlineData("none", new[] { 8, 1, 2, 3, 7 })]
    [InlineData("teams", new[] { 1, 2 })]          // 1002 plays away, 1005 at home
    [InlineData("competitions", new[] { 2, 3 })]
    [InlineData("channels", new[] { 3 })]          // its second channel
    [InlineData("no channels", new int[0])]
    [InlineData("sports", new[] { 3, 7 })]
    [InlineData("sport", new[] { 3 })]
    [InlineData("sport 0", new[] { 8, 1, 2, 3, 7 })]
    [InlineData("window", new[] { 2, 3 })]         // both bounds inclusive
    [InlineData("not on TV hidden", new[] { 8, 1, 3 })]
    [InlineData("remove earlier 1", new[] { 1, 2, 3, 7 })]
    [InlineData("remove earlier 2", new[] { 8, 1, 2, 3, 7 })]
    public void GameFilterKeepsTheGamesThatPassEveryTest(string filter, int[] expected)
    {
        // A default filter keeps games 1-3, 7 and 8; every case changes a single field from that
        // default.
        var f = new GameFilter();
        switch (filter)
        {
            case "teams": f.Teamidlist = new() { 1002, 1005 }; break;
            case "competitions": f.Competitionidlist = new() { 102, 201 }; break;
            case "channels": f.Channelidlist = new() { 3 }; break;
            case "no channels": f.Channelidlist = new(); break;
            case "sports": f.Sportidlist = new() { 2, 4 }; break;
            case "sport": f.Sportid = 2; break;
            case "sport 0": f.Sportid = 0; break;
            case "window": (f.Gamestart, f.Gameend) = (Noon.AddHours(1), Noon.AddHours(2)); break;
            case "not on TV hidden": f.ShowNonLiveGames = false; break;
            case "remove earlier 1": f.RemoveEarlier = 1; break;
            case "remove earlier 2": f.RemoveEarlier = 2; break;
        }
        // In the day's first 90 minutes game 8 started yesterday: dropped whatever the filter.
        if (Early < DateTime.UtcNow.Date)
            expected = expected.Except(new[] { 8 }).ToArray();

        // Compared as ordered sequences, so this checks both which games survive and the time
        // sort.
        Assert.Equal(expected, _run.Get<GameManager>().FilterGameList(Listing(), f).Select(g => g.ID));
        // FilterGameList rewrites a Sportid of 0 to -99 on the filter passed in, and still keeps
        // every sport.
        if (filter == "sport 0")
            Assert.Equal(-99, f.Sportid);
    }

    [Fact]
    public void WatchFilterKeepsWatchedGamesWithinInclusiveBounds()
    {
        GameWatch W(int id, bool watching, int sport, double hours) => new() { GameId = id, Watching = watching, SportId = sport, GameDateTime = Noon.AddHours(hours) };
        // Game 2 is not being watched. Game 3 is the only sport-2 watch. Sorted by time, the rest
        // run 1 (+0h), 3 (+1h), 4 (+2h), 5 (+3h), which is the order asserted below.
        var watches = new List<GameWatch> { W(5, true, 1, 3), W(1, true, 1, 0), W(2, false, 1, 0), W(4, true, 1, 2), W(3, true, 2, 1) };
        var manager = _run.Get<GameWatchManager>();

        Assert.Equal(new[] { 1, 3, 4, 5 }, manager.FilterGameList(watches, new GameFilter()).Select(w => w.GameId));
        // The window runs from Noon to Noon+2h, and game 4 at exactly +2h is kept, so the end
        // bound is inclusive.
        Assert.Equal(new[] { 1, 3, 4 }, manager.FilterGameList(watches, new GameFilter { Gamestart = Noon, Gameend = Noon.AddHours(2) }).Select(w => w.GameId));
        Assert.Equal(new[] { 3 }, manager.FilterGameList(watches, new GameFilter { Sportid = 2 }).Select(w => w.GameId));
    }

    [Theory]
    [InlineData(1, 1)] // football
    [InlineData(2, 2)] // rugby league
    [InlineData(3, 3)] // rugby union
    [InlineData(4, 4)] // cricket
    [InlineData(14, 5)] // any other sport: the extra days
    public void GamesLockPastTheirSportsLockdownDays(int sport, int days)
    {
        // Each sport gets a distinct day count so a wrong mapping shows up. Sport 14 has no field
        // of its own and falls to ExtraDays.
        AppInfo.Current.LockdownSports = new LockdownInfoDto { FootballDays = 1, RugbyLeagueDays = 2, RugbyUnionDays = 3, CricketDays = 4, ExtraDays = 5 };
        Game At(int day) => new() { SportId = sport, GameDateTime = DateTime.Today.AddDays(day).AddHours(12) };

        // A game days-1 days ahead is open and one days ahead is locked. For sport 14 with
        // ExtraDays 5, day 4 is open and day 5 is locked.
        Assert.False(AppInfo.Current.IsLocked(At(days - 1)));
        Assert.True(AppInfo.Current.IsLocked(At(days)));
    }

    [Theory]
    [InlineData(5)]
    [InlineData(-4)]
    [InlineData(-99)] // the phone's own zone at that instant, here India's half-hour one
    public void TimeZoneSettingShiftsGameTimes(int timezone)
    {
        var setting = new Setting { Timezone = timezone };
        // With -99 the setting follows the local zone, which TZ fixes to a +5:30 zone, so 5.5 is
        // expected.
        var offset = timezone == -99 ? 5.5 : timezone;
        // ClearCachedData makes TimeZoneInfo.Local re-read TZ. The finally block restores UTC so
        // later tests don't see the shifted zone.
        Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
        TimeZoneInfo.ClearCachedData();
        try
        {
            Assert.Equal(offset, setting.GetBaseOffset(Noon));
            // WithSettingOffset adds the offset in hours. With timezone 5, Noon becomes 17:00.
            Assert.Equal(Noon.AddHours(offset), Noon.WithSettingOffset(setting));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", "Etc/UTC");
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void GameChannelsRoundTripThroughTheirText()
    {
        var game = new Game();
        game.SetChannels(new[] { 3, 140 });
        Assert.Equal("3,140", game.ChannelIdCSV);
        Assert.Equal(new[] { 3, 140 }, game.GetChannels());

        game.SetChannels(new int[0]);
        Assert.Equal("", game.ChannelIdCSV);
        // An empty list stores "", and reading "" back yields a single 0 rather than an empty
        // list.
        Assert.Equal(new[] { 0 }, game.GetChannels());
    }

    [Theory]
    [InlineData(5, "American Football", "game_core_listing_sporticon_americanfootball_2x")]
    [InlineData(2, "Rugby League", "game_core_listing_sporticon_rugbyl_2x")]
    [InlineData(0, "All", "satelliteiconschosenimgall")]
    [InlineData(38, null, null)]
    public void SportDataNamesTheSportAndItsIcons(int id, string name, string icon)
    {
        // An unknown sport ID gives null data, so the ?. lookups compare as null.
        var data = _run.Get<SportManager>().GetSportData(id);
        Assert.Equal(name, data?.SportName);
        Assert.Equal(icon, data?.ListingVertPath);
        Assert.Equal(icon, data?.ListingHorizPath);
    }

    [Fact]
    public async Task SyncRunsFirstThenAtMostEveryTwoHoursUnlessForced()
    {
        using var run = new AppRun(window: false);
        var sync = run.Get<SyncManager>();
        Assert.True(await sync.IsFirstEverSyncAsync());
        // A fresh run has no last sync, so a non-forced sync goes ahead and returns true.
        Assert.True(await sync.SyncData(false, default));
        Assert.False(await sync.IsFirstEverSyncAsync());

        // Right after a sync, a non-forced call is refused, while forcing syncs anyway.
        Assert.False(await sync.SyncData(false, default));
        Assert.True(await sync.SyncData(true, default));
        // 110 minutes ago is refused and 130 minutes ago syncs, which puts the interval between
        // those two values.
        await run.Save(s => s.LastSync = DateTime.UtcNow.AddMinutes(-110));
        Assert.False(await sync.SyncData(false, default));
        await run.Save(s => s.LastSync = DateTime.UtcNow.AddMinutes(-130));
        Assert.True(await sync.SyncData(false, default));

        // The earlier saved value still reads as a first-ever sync and the later one does not, so
        // LastSync is compared against a fixed cutoff lying between them.
        await run.Save(s => s.LastSync = new DateTime(2000, 1, 7));
        Assert.True(await sync.IsFirstEverSyncAsync());
        await run.Save(s => s.LastSync = new DateTime(2000, 1, 9));
        Assert.False(await sync.IsFirstEverSyncAsync());
    }

    [Fact]
    public async Task RefusedSubscriptionChecksReadAsInvalidAndExpired()
    {
        var data = _run.Get<DataManager>();
        var android = await data.CheckSubscriptionAndroid("token");
        Assert.Equal(SimplifiedPaymentStatus.InvalidSubs, android.SimplifiedPaymentStatus);
        // A refused Android check reports an expiry about one day before now, within a minute
        // either side.
        Assert.InRange(android.ExpiryTime, DateTime.UtcNow.AddDays(-1).AddMinutes(-1), DateTime.UtcNow.AddDays(-1).AddMinutes(1));
        Assert.False(android.IsAcknowledged);

        var apple = await data.CheckSubscriptionStatusApple("transaction");
        Assert.Equal(SimplifiedPaymentStatus.InvalidSubs, apple.SimplifiedPaymentStatus);
        Assert.True(apple.ExpiryTime < DateTime.UtcNow);
    }

    [Theory]
    [InlineData(true, 100, 60, 15, 25, 30, true, false)]  // review due; subscribers are never asked to subscribe
    [InlineData(true, 99, 60, 15, 25, 30, false, false)]  // too few refreshes
    [InlineData(true, 100, 59, 15, 25, 30, false, false)] // asked for a review lately
    [InlineData(true, 100, 60, 14, 25, 30, false, false)] // subscribed lately
    [InlineData(false, 100, 60, 15, 25, 30, false, true)] // subscription due; reviews only from subscribers
    [InlineData(false, 100, 60, 15, 24, 30, false, false)] // too few games viewed
    [InlineData(false, 100, 60, 15, 25, 29, false, false)] // asked to subscribe lately
    public async Task UpsellAsksForAReviewOrASubscriptionAtItsThresholds(bool sbs, int refreshes, int daysSinceReview, int daysSinceSubscribed,
        int gamesViewed, int daysSinceSubsAsked, bool review, bool subs)
    {
        // Starting a minute back means each derived date is slightly more than whole days old, so
        // exact thresholds such as 60 or 30 days are met despite time passing during the test.
        var now = DateTime.Now.AddMinutes(-1);
        // A review needs a subscriber, at least 100 refreshes, 60 days since the last review ask
        // and 15 since subscribing. A subscription prompt needs a non-subscriber, 25 games viewed
        // and 30 days since the last prompt.
        await _run.Save(s => (s.Sbs, s.StatAppRefreshed, s.StatLastReviewAskedFor, s.SDate, s.StatGamesViewed, s.StatLastSubsAskedFor) =
            (sbs, refreshes, now.AddDays(-daysSinceReview), now.AddDays(-daysSinceSubscribed), gamesViewed, now.AddDays(-daysSinceSubsAsked)));
        var upsell = _run.Get<UpsellService>();

        Assert.Equal(review, await upsell.ShowReview());
        Assert.Equal(subs, await upsell.ShowSubs());
    }

    [Theory]
    [InlineData(false, 300, true, false)] // not subscribed
    [InlineData(true, 300, true, true)]   // cached expiry ahead: no store or server call (they would refuse)
    [InlineData(true, -1, false, false)]  // expired, no purchase on the device
    [InlineData(true, -1, true, false)]   // expired, the server refuses the device's purchase
    public async Task SubscriptionStaysValidOnlyWhileItsExpiryIsAhead(bool sbs, int expiryDays, bool devicePurchase, bool valid)
    {
        // The expiry is relative to now, so 300 days is ahead and -1 day is just past.
        await _run.Save(s => (s.Sbs, s.SExpiryDate) = (sbs, DateTime.UtcNow.AddDays(expiryDays)));
        // The purchase is placed on the test billing plugin, so the service finds it on the device
        // and then gets a refusal from the server.
        if (devicePurchase)
            CrossInAppBilling.Current.GiveTestPurchase(new InAppBillingPurchase { ProductId = "yearly.2024", PurchaseToken = "token", State = PurchaseState.Purchased });

        Assert.Equal(valid, await _run.Get<SubscriptionService>().CheckSubsStillValidPeriodically());
    }
}
