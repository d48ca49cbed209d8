using System.Net.Http.Headers;
using LANBELIO.MAUI.CoreApiClient;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.Managers;

/// <summary>
/// Holds one HttpClient shared by the sync, subscription and log clients, all pointed at the same
/// base URL.
/// </summary>
public class LanbelioApiClient
{
    private const string UriString = @"https://sync-api.example:7161";

    private HttpClient _httpClient;

    public SyncClient? SyncClient;
    public LogClient? LogClient;
    public SubscriptionClient? SubscriptionClient;

    public LanbelioApiClient()
    {
        var handler = new HttpClientHandler();
        _httpClient = new HttpClient(handler);

        DD.T("Ctor LanbelioApiClient: API: " + UriString);
        SetBase(UriString);
    }

    /// <summary>
    /// Rebuilds the HttpClient (one that has sent a request cannot change its address) and all
    /// three clients so none keeps using an earlier URL; a malformed url makes the Uri constructor
    /// throw before any client is replaced.
    /// </summary>
    public void SetBase(string url)
    {
        DD.T($"LanbelioApiClient: Reset API: {url}");

        _httpClient = new HttpClient(new HttpClientHandler()) { BaseAddress = new Uri(url) };
        SyncClient = new SyncClient(_httpClient) { BaseUrl = url };
        SubscriptionClient = new SubscriptionClient(_httpClient) { BaseUrl = url };
        LogClient = new LogClient(_httpClient) { BaseUrl = url };
    }

}
