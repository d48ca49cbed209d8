extern alias server;
using System.ComponentModel;
using CommunityToolkit.Maui.Alerts;
using LANBELIO.MAUI.Platform.Core;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Shared;
using LANBELIO.MAUI.Platform.Core.SubViewModels;
using LANBELIO.MAUI.Platform.Core.ViewModels;
using LANBELIO.MAUI.Shared.Models;
using MauiHost;
using Plugin.InAppBilling;
using Plugin.MauiMTAdmob;
using Xunit;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;
using FixtureServer = server::LanbelioServer.FixtureServer;

// One collection, run in order: AppInfo.Current, the ads and billing stand-ins, the host answers
// and FreshPageModelResolver.Services are process-wide.
[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly, DisableTestParallelization = true)]

namespace LANBELIO.Tests;

/// <summary>
/// One run of the app as MauiProgram joins it: a fresh HOME (so a fresh database), the server
/// stand-in on loopback (LANBELIO_API_URL), the host stand-ins' window; process-wide state reset.
/// </summary>
public sealed class AppRun : IDisposable
{
    static AppRun()
    {
        // The phone's time zone is UTC, as the server stand-in's days are.
        Environment.SetEnvironmentVariable("TZ", "Etc/UTC");
        TimeZoneInfo.ClearCachedData();
        HostStandIns.Install();
    }

    readonly string _home = Directory.CreateTempSubdirectory("lanbelio-").FullName;
    readonly FixtureServer _server;
    readonly List<string> _toasts = new();

    public MauiApp Maui { get; }
    public Window Window { get; }
    public Android.App.Activity Activity { get; } = new();

    /// <param name="fixtures">Edits the server's fixtures.json text for this run.</param>
    public AppRun(Func<string, string> fixtures = null, bool window = true)
    {
        ResetStatics(Activity);
        var path = Path.Combine(AppContext.BaseDirectory, "fixtures.json");
        if (fixtures != null)
        {
            var text = fixtures(File.ReadAllText(path));
            File.WriteAllText(path = Path.Combine(_home, "fixtures.json"), text);
        }
        _server = new FixtureServer(path);
        _server.Start(0);
        // The database goes to MyDocuments/../Library/Databases; MyDocuments is $HOME/Documents
        // (GetFolderPath gives "" while that folder is missing).
        Directory.CreateDirectory(Path.Combine(_home, "Documents"));
        Environment.SetEnvironmentVariable("HOME", _home);
        Environment.SetEnvironmentVariable("LANBELIO_API_URL", _server.BaseUrl);
        Toast.Shown += OnToast;

        Maui = MauiProgram.CreateMauiApp();
        if (window)
            Window = HostStandIns.AttachWindow((Application)Maui.Services.GetRequiredService<IApplication>(), Maui.Services);
    }

    /// <summary>Process-wide state back to a fresh phone's: stand-ins, AppInfo, the activity.</summary>
    public static void ResetStatics(Android.App.Activity activity = null)
    {
        CrossInAppBilling.Current.Reset();
        CrossMauiMTAdmob.Current.Reset();
        AppInfo.Current.LockdownSports = new LockdownInfoDto { FootballDays = 1, RugbyLeagueDays = 1, RugbyUnionDays = 1, CricketDays = 1, ExtraDays = 1 };
        AppInfo.Current.MaxSportId = 40;
        HostStandIns.AnswerActionSheet = null;
        HostStandIns.AnswerAlert = null;
        HostStandIns.Emails.Clear();
        // Platform.CurrentActivity is compiled into the app (it shadows MAUI's type of that name).
        typeof(MauiProgram).Assembly.GetType("Microsoft.Maui.ApplicationModel.Platform")!
            .GetProperty("CurrentActivity")!.SetValue(null, activity ?? new Android.App.Activity());
    }

    public T Get<T>() => Maui.Services.GetRequiredService<T>();
    public LanbelioNavigationContainer Container => (LanbelioNavigationContainer)Window.Page;
    public MainViewModel Main => (MainViewModel)((NavigationPage)Container.Detail).RootPage.BindingContext;

    /// <summary>The page on screen: the top modal's, else the detail's current page.</summary>
    public Page Top => Window.Navigation.ModalStack.LastOrDefault() is NavigationPage modal ? modal.CurrentPage : ((NavigationPage)Container.Detail).CurrentPage;

    public async Task<T> Shown<T>() where T : class
    {
        await Until(() => Top.BindingContext is T, what: typeof(T).Name + " on screen");
        return (T)Top.BindingContext;
    }

    public string[] Toasts { get { lock (_toasts) return _toasts.ToArray(); } }
    void OnToast(string text) { lock (_toasts) _toasts.Add(text); }
    public Task Toasted(string text) => Until(() => Toasts.Contains(text), what: "toast " + text);

    /// <summary>Polls the condition until it holds; fails the test after the timeout. A list the app
    /// is refilling on another thread may throw while read: that counts as "not yet".</summary>
    public static Task Until(Func<bool> condition, int ms = 15000, string what = "condition") =>
        UntilAsync(() => Task.FromResult(Holds(condition)), what, ms);

    public static async Task UntilAsync(Func<Task<bool>> condition, string what = "condition", int ms = 15000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(ms);
        while (!await condition())
        {
            if (DateTime.UtcNow > end)
                throw new TimeoutException("Timed out waiting for " + what);
            await Task.Delay(25);
        }
    }

    static bool Holds(Func<bool> condition)
    {
        try { return condition(); }
        catch (Exception e) when (e is InvalidOperationException or ArgumentException or NullReferenceException) { return false; }
    }

    /// <summary>Runs a user action on What's On and waits for the refresh it starts: the busy
    /// progress reaches 1 (the list is rebuilt), then the busy overlay goes.</summary>
    public async Task Refreshed(Action action, int ms = 15000)
    {
        var main = Main;
        var done = false;
        PropertyChangedEventHandler onChange = (_, e) => done |= e.PropertyName == nameof(main.IsBusyProgressAmount) && main.IsBusyProgressAmount == 1;
        main.PropertyChanged += onChange;
        try
        {
            action();
            await Until(() => done, ms, "refresh");
            await Until(() => !main.IsBusy, what: "busy overlay gone");
        }
        finally { main.PropertyChanged -= onChange; }
    }

    /// <summary>Pulls What's On down: the refresh view starts the refresh command.</summary>
    public async Task Pull()
    {
        var view = Main.CurrentPage.GetVisualTreeDescendants().OfType<RefreshView>().Single();
        view.IsRefreshing = true;
        Assert.True(Main.IsRefreshing);
        await Until(() => !Main.IsRefreshing && !view.IsRefreshing, what: "pull to refresh");
    }

    /// <summary>Waits for What's On to show the first-run form, as a user does before anything else.</summary>
    public Task Started() => Until(() => Main.FirstShowSyncFormVisible, what: "first sync form");

    /// <summary>The first-run form's "Start Initial Sync".</summary>
    public async Task<MainViewModel> FirstSync()
    {
        var main = Main;
        await Started();
        main.FirstSyncCommand.Execute(null);
        await Until(() => !main.FirstShowSyncFormVisible, what: "first sync");
        return main;
    }

    /// <summary>Presses a flyout menu button by its text, as the user does.</summary>
    public void Menu(string text)
    {
        Container.IsPresented = true;
        var button = Container.Flyout.GetVisualTreeDescendants().OfType<Button>().Single(b => b.Text == text);
        button.Command.Execute(button.CommandParameter);
    }

    /// <summary>Taps a row of the page's list through the list view's own tap path.</summary>
    public static void Tap(Page page, object item)
    {
        var list = page.GetVisualTreeDescendants().OfType<Syncfusion.Maui.ListView.SfListView>()
            .First(l => l.ItemsSource is System.Collections.IList items && items.Contains(item));
        list.NotifyRowTapped(((System.Collections.IList)list.ItemsSource).IndexOf(item), null);
    }

    public static IEnumerable<GameCoreSubViewModel> Games(IEnumerable<GameCoreSubViewModel> rows) =>
        rows.Where(r => r.RowType != GameCoreRowType.DateHeader);

    public Task<Setting> Setting() => Get<SettingManager>().GetSetting();

    public async Task Save(Action<Setting> change)
    {
        var setting = await Setting();
        change(setting);
        await Get<SettingManager>().Update(setting);
    }

    public void Dispose()
    {
        Toast.Shown -= OnToast;
        _server.Stop();
        try { Directory.Delete(_home, true); } catch (IOException) { }
    }
}
