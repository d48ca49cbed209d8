// Stand-in for the app's server: runs FixtureServer on 127.0.0.1 until Ctrl+C or the process is
// killed. Usage: dotnet run --project stubs/LanbelioServer -- [port]   (default 5099)
namespace LanbelioServer;

public static class Program
{
    public static int Main(string[] args)
    {
        var port = args.Length > 0 ? int.Parse(args[0]) : 5099;
        using var server = new FixtureServer();
        server.Start(port);
        Console.WriteLine($"Lanbelio stand-in server listening on {server.BaseUrl} (Ctrl+C to stop)");

        using var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
        stop.Wait();
        return 0;
    }
}
