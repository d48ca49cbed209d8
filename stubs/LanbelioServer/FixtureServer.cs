// Stand-in for the app's server: answers the app's API routes on 127.0.0.1 from fixtures.json so
// the app and its tests can run without the real service. Not the real server.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LANBELIO.MAUI.CoreApiClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanbelioServer;

/// <summary>
/// Loopback HTTP server for the routes the app's SyncClient, SubscriptionClient and LogClient call.
/// All routes take a JSON POST; unknown paths answer 404.
/// </summary>
public sealed class FixtureServer : IDisposable
{
    private readonly FixtureData _data;
    private readonly Dictionary<string, Func<string, object>> _routes;
    private HttpListener _listener;

    /// <param name="fixturesPath">Data file; defaults to fixtures.json beside the assembly.</param>
    public FixtureServer(string fixturesPath = null)
    {
        _data = FixtureData.Load(fixturesPath ?? Path.Combine(AppContext.BaseDirectory, "fixtures.json"));
        _routes = new Dictionary<string, Func<string, object>>(StringComparer.OrdinalIgnoreCase)
        {
            ["/api/Sync/SyncData"] = body => SyncData(Read<SyncRequest>(body)),
            ["/api/Sync/LockdownInfo"] = _ => _data.Lockdown,
            ["/api/Sync/VersionInfo"] = _ => _data.Version,
            ["/api/Sync/AdSettings"] = _ => _data.AdSettings,
            ["/api/Subscription/CheckStatus"] = _ => RefuseAndroid(),
            ["/api/Subscription/CheckStatusApple"] = _ => RefuseApple(),
            ["/api/Log/Log3"] = body => Log(Read<LogRequestDto>(body)),
        };
    }

    public int Port { get; private set; }

    /// <summary>Root URL to give the clients as BaseUrl, e.g. http://127.0.0.1:5099/.</summary>
    public string BaseUrl => $"http://127.0.0.1:{Port}/";

    /// <summary>Starts listening on 127.0.0.1; port 0 picks a free port (see Port).</summary>
    public void Start(int port = 0)
    {
        if (_listener != null) throw new InvalidOperationException("The server is already started.");
        Port = port != 0 ? port : FreePort();
        _listener = new HttpListener();
        _listener.Prefixes.Add(BaseUrl);
        _listener.Start();
        _ = AcceptLoop(_listener);
    }

    public void Stop()
    {
        var listener = _listener;
        _listener = null;
        listener?.Close();
    }

    public void Dispose() => Stop();

    private async Task AcceptLoop(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; } // the listener was stopped
            _ = Task.Run(() => Handle(context));
        }
    }

    private void Handle(HttpListenerContext context)
    {
        var response = context.Response;
        try
        {
            var path = context.Request.Url.AbsolutePath;
            if (!_routes.TryGetValue(path, out var route))
                Write(response, 404, "No route " + path);
            else if (context.Request.HttpMethod != "POST")
                Write(response, 405, "POST only");
            else
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var answer = route(body);
                if (answer == null) response.StatusCode = 204;
                else Write(response, 200, JsonConvert.SerializeObject(answer), "application/json");
            }
        }
        catch (JsonException e) { Write(response, 400, e.Message); }
        catch (Exception e) { Write(response, 500, e.ToString()); }
        finally { response.Close(); }
    }

    private static void Write(HttpListenerResponse response, int status, string text, string type = "text/plain")
    {
        var bytes = Encoding.UTF8.GetBytes(text);
        response.StatusCode = status;
        response.ContentType = type + "; charset=utf-8";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes);
    }

    private static T Read<T>(string body) =>
        JsonConvert.DeserializeObject<T>(body) ?? throw new JsonSerializationException("Empty request body.");

    /// <summary>
    /// Rows changed after request.LastSync: sports, teams, competitions and channels when the file's
    /// DateUpdated is later; games when today's UTC midnight is later (their times move with the day).
    /// </summary>
    private SyncDataDto SyncData(SyncRequest request)
    {
        var now = DateTimeOffset.UtcNow;
        var today = new DateTimeOffset(now.UtcDateTime.Date, TimeSpan.Zero);
        var rowsChanged = _data.DateUpdated > request.LastSync;
        return new SyncDataDto
        {
            Sports = rowsChanged ? _data.Sports : new List<SportDto>(),
            Teams = rowsChanged ? _data.Teams : new List<TeamDto>(),
            Competitions = rowsChanged ? _data.Competitions : new List<CompetitionDto>(),
            Channels = rowsChanged ? _data.Channels : new List<ChannelDto>(),
            Games = today > request.LastSync ? _data.Games.Select(g => ToGame(g, today)).ToList() : new List<GameDto>(),
            ServerTimeSync = now,
        };
    }

    private GameDto ToGame(JObject row, DateTimeOffset today)
    {
        var game = row.ToObject<GameDto>();
        game.GameDateTime = today.AddDays((int)row["day"])
            .Add(TimeSpan.ParseExact((string)row["time"], @"hh\:mm", CultureInfo.InvariantCulture));
        game.DateUpdated = today;
        game.Channels = row["channelIds"].Select(id => new GameChannelDto { ChannelId = (int)id }).ToList();
        game.CompetitionName = _data.Competitions.FirstOrDefault(c => c.Id == game.Competitionid)?.Name ?? "";
        game.HomeTeamName = _data.Teams.FirstOrDefault(t => t.Id == game.HomeTeamId)?.Name ?? "";
        game.AwayTeamName = _data.Teams.FirstOrDefault(t => t.Id == game.AwayTeamId)?.Name ?? "";
        game.StageName ??= "";
        game.FixtureText ??= "";
        return game;
    }

    // The subscription routes stand in for a licence server and always refuse: not paid, expired.
    private static SubscriptionStatusResponse RefuseAndroid()
    {
        var now = DateTimeOffset.UtcNow;
        return new SubscriptionStatusResponse
        {
            StartTimeMillis = now.AddDays(-31).ToUnixTimeMilliseconds(),
            ExpiryTimeMillis = now.AddDays(-1).ToUnixTimeMilliseconds(),
            PaymentState = -1,
            Kind = "androidpublisher#subscriptionPurchase",
        };
    }

    private static SubscriptionStatusAppleResponse RefuseApple() => new SubscriptionStatusAppleResponse
    {
        Status = 21006, // receipt valid but the subscription has expired
        AutoRenewStatus = 0,
        ExpiresDate = DateTimeOffset.UtcNow.AddDays(-1),
    };

    private static object Log(LogRequestDto request)
    {
        Console.WriteLine($"[Log3] {request.Message1} | {request.Message2} | {request.Message3}");
        return null;
    }

    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
