// Stands in for the Android host (MainApplication/MainActivity): installs the platform's services, builds
// the app with MauiProgram.CreateMauiApp, creates its window as the platform would, and shows the screen
// as text. Commands, one a line on standard input:
//   tap <text>   press the first visible button, image button ([img:<name>]), menu entry or list row whose
//                text is <text>, else the first whose text contains it (case-insensitive); for a switch,
//                the label beside it
//   pull         pull down the page's list (its RefreshView starts refreshing)
//   type <text>  type into the page's search bar (replacing its text; no text clears it)
//   menu         open the flyout menu (the hamburger)
//   back         the back button: closes the menu or pops the detail navigation page
//   wait <secs>  wait
// An action sheet or alert is answered by the next line (a button's text; empty or unknown = cancel).
// Start the stand-in server first, e.g. from the repository root:
//   dotnet run --project stubs/LanbelioServer -- 5099 &
//   LANBELIO_API_URL=http://127.0.0.1:5099/ dotnet run --project host < input.txt
// Data (the SQLite file) goes under LANBELIO_HOST_DATA, or a new temporary folder per run. The screen, dialogs
// and toasts go to standard output; the app's own console log goes to standard error (logcat on a phone).
using System.Diagnostics;
using LANBELIO.MAUI.Platform.Core;
using MauiHost;
using CommunityToolkit.Maui.Alerts;

namespace LANBELIO.Host;

public static class Program
{
    static readonly TimeSpan SettleTime = TimeSpan.FromSeconds(1.5);
    static readonly TimeSpan SettleLimit = TimeSpan.FromSeconds(40);
    static readonly object InputGate = new();
    static readonly TextWriter Out = Console.Out;
    static long _lastEventTicks;

    public static int Main()
    {
        // The app talks to the server at LANBELIO_API_URL (DataManager); here that is the stand-in server on this machine.
        if (!Uri.TryCreate(Environment.GetEnvironmentVariable("LANBELIO_API_URL"), UriKind.Absolute, out var api) || !api.IsLoopback)
        {
            Print("[host] set LANBELIO_API_URL to the stand-in server (stubs/LanbelioServer), e.g. http://127.0.0.1:5099/");
            return 2;
        }
        HostStandIns.Install();
        HostStandIns.Out = Out;
        Console.SetOut(Console.Error);
        AppDomain.CurrentDomain.UnhandledException += (_, e) => Report("unhandled exception", e.ExceptionObject as Exception);
        var dataFolder = UseDataFolder();

        var mauiApp = MauiProgram.CreateMauiApp();
        var app = (Application)mauiApp.Services.GetService(typeof(IApplication));
        var window = HostStandIns.AttachWindow(app, mauiApp.Services);
        var context = window.Handler.MauiContext;
        var container = (FlyoutPage)window.Page;

        // The platform's flyout gives the menu and each new detail their handlers (MAUI itself sends
        // Appearing/Disappearing when the detail changes).
        HostStandIns.AttachPage(container.Flyout, context);
        HostStandIns.AttachPage(container.Detail, context);
        container.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(FlyoutPage.Detail))
                HostStandIns.AttachPage(container.Detail, context);
        };

        Toast.Shown += text => Shown($"[Toast] {text}");
        Snackbar.Shown += text => Shown($"[Snackbar] {text}");
        Android.App.Activity.Started += Shown;
        HostStandIns.AnswerActionSheet = (title, options) =>
            Answer($"[action sheet] {title}: {string.Join(" | ", options)}", options);
        HostStandIns.AnswerAlert = (title, message, accept, cancel) =>
            Answer($"[alert] {title}: {message} [{accept} | {cancel}]", new[] { accept }) != null;

        var screen = Settle(window);
        while (NextLine() is { } line)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            Print($"> {line}");
            try
            {
                Run(line, window, container, screen);
            }
            catch (Exception e)
            {
                Report(line, e);
            }
            screen = Settle(window);
        }

        if (dataFolder != null)
            try { Directory.Delete(dataFolder, true); } catch (IOException) { }
        Environment.Exit(0);
        return 0;
    }

    /// <summary>HOME for this process only: the app's FileHelper puts the database at MyDocuments/../Library/Databases,
    /// and MyDocuments is HOME/Documents on Linux (empty when that folder is missing). Returns the folder to delete
    /// at exit, if it is a temporary one.</summary>
    static string UseDataFolder()
    {
        var given = Environment.GetEnvironmentVariable("LANBELIO_HOST_DATA");
        var folder = Path.GetFullPath(given is { Length: > 0 } ? given : Directory.CreateTempSubdirectory("lanbelio-host-").FullName);
        var documents = Path.Combine(folder, "Documents");
        Directory.CreateDirectory(documents);
        Environment.SetEnvironmentVariable("HOME", folder);
        var myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        if (myDocuments != documents)
            throw new InvalidOperationException($"MyDocuments is '{myDocuments}', not {documents}: the database would not be under {folder}.");
        Print($"[host] data folder: {folder}");
        return given is { Length: > 0 } ? null : folder;
    }

    static void Run(string line, Window window, FlyoutPage container, Screen screen)
    {
        var space = line.IndexOf(' ');
        var command = (space < 0 ? line : line[..space]).ToLowerInvariant();
        var argument = space < 0 ? "" : line[(space + 1)..].Trim();
        switch (command)
        {
            case "tap":
                var target = screen.Targets.FirstOrDefault(t => string.Equals(t.Text?.Trim(), argument, StringComparison.OrdinalIgnoreCase))
                    ?? screen.Targets.FirstOrDefault(t => t.Text?.Contains(argument, StringComparison.OrdinalIgnoreCase) == true);
                if (target == null)
                    Print($"[host] nothing to tap matches '{argument}'");
                else
                    target.Press();
                break;
            case "pull":
                var refreshView = Visible<RefreshView>(window);
                if (refreshView == null)
                    Print("[host] nothing to pull on this page");
                else
                    refreshView.IsRefreshing = true;
                break;
            case "type":
                var searchBar = Visible<SearchBar>(window);
                if (searchBar == null)
                    Print("[host] no search bar on this page");
                else
                    searchBar.Text = argument;
                break;
            case "menu":
                container.IsPresented = true;
                break;
            case "back":
                if (container.IsPresented)
                    container.IsPresented = false;
                else if (!window.Page.SendBackButtonPressed())
                    Print("[host] back: nothing to go back to (Android would close the app)");
                break;
            case "wait":
                Thread.Sleep(TimeSpan.FromSeconds(double.Parse(argument, System.Globalization.CultureInfo.InvariantCulture)));
                break;
            default:
                Print("[host] commands: tap <text> | pull | type <text> | menu | back | wait <seconds>");
                break;
        }
    }

    /// <summary>The first view of that type on the page on screen that is visible with all its parents.</summary>
    static T Visible<T>(Window window) where T : VisualElement =>
        Screen.CurrentPage(window).GetVisualTreeDescendants().OfType<T>().FirstOrDefault(OnScreen);

    static bool OnScreen(Element element) =>
        element == null || element is not VisualElement { IsVisible: false } && OnScreen(element.Parent);

    /// <summary>Waits until the screen has not changed for SettleTime and nothing on it is busy (at most
    /// SettleLimit), then prints it.</summary>
    static Screen Settle(Window window)
    {
        var started = Stopwatch.StartNew();
        var changed = Stopwatch.GetTimestamp();
        Screen screen = null;
        while (started.Elapsed < SettleLimit)
        {
            Thread.Sleep(100);
            Screen now;
            try
            {
                now = Screen.Read(window);
            }
            catch (Exception)
            {
                changed = Stopwatch.GetTimestamp();   // the app changed the tree while it was read
                continue;
            }
            if (screen == null || now.Text != screen.Text)
                changed = Stopwatch.GetTimestamp();
            screen = now;
            var quiet = Stopwatch.GetElapsedTime(Math.Max(changed, Interlocked.Read(ref _lastEventTicks)));
            if (quiet >= SettleTime && !now.Busy)
                break;
        }
        screen ??= Screen.Read(window);
        Print(screen.Text + (started.Elapsed >= SettleLimit ? Environment.NewLine + "[host] (still changing or busy)" : ""));
        return screen;
    }

    static void Shown(string text)
    {
        Interlocked.Exchange(ref _lastEventTicks, Stopwatch.GetTimestamp());
        Print(text);
    }

    static string NextLine()
    {
        lock (InputGate)
            return Console.In.ReadLine();
    }

    /// <summary>A dialog's answer is the next input line: one of the options (case-insensitive), else null (cancel).</summary>
    static string Answer(string question, string[] options)
    {
        Print(question);
        var line = NextLine()?.Trim();
        Print($"> {line}");
        return options.FirstOrDefault(o => o != null && string.Equals(o, line, StringComparison.OrdinalIgnoreCase));
    }

    static void Report(string what, Exception e)
    {
        while (e is System.Reflection.TargetInvocationException { InnerException: { } inner })
            e = inner;
        var at = e?.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
        Print($"[host] {what}: {e?.GetType().Name}: {e?.Message}{(at != null ? Environment.NewLine + "       " + at : "")}");
    }

    static void Print(string text) => Out.WriteLine(text);
}
