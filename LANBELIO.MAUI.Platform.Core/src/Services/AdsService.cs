using LANBELIO.MAUI.Platform.Core.Shared;
using LANBELIO.MAUI.Shared.Models;
using Plugin.MauiMTAdmob;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;

namespace LANBELIO.MAUI.Platform.Core.Services;

/// <summary>
/// Rewarded ads over the ads SDK: an earned reward unlocks the schedules for the ad settings'
/// TimeSecondsPerRewardAd, counted down in AdTimeLeftSeconds; RewardTimeoutOccurred is raised
/// once when it reaches zero.
/// </summary>
public class AdsService
{
    private AdSettingsDto _adSettings = new AdSettingsDto();
    private TaskCompletionSource<int> _rewardResult;
    private CancellationTokenSource _countdown;

    public bool AdsSystemOn => _adSettings.AdsSystemOn;

    public int AdTimeLeftSeconds { get; private set; }

    public event Action RewardTimeoutOccurred;

    public AdsService()
    {
        var ads = CrossMauiMTAdmob.Current;
        ads.OnUserEarnedReward += (s, e) =>
        {
            DD.DL($"Reward earned: {e.RewardAmount} {e.RewardType}");
            StartCountdown(_adSettings.TimeSecondsPerRewardAd);
            _rewardResult?.TrySetResult(_adSettings.TimeSecondsPerRewardAd);
        };
        ads.OnRewardedClosed += (s, e) => _rewardResult?.TrySetResult(0);
        ads.OnRewardedFailedToShow += (s, e) => _rewardResult?.TrySetResult(-1);
    }

    public void UpdateSettings(AdSettingsDto adSettings)
    {
        _adSettings = adSettings;
        AppInfo.Current.AdSettings = adSettings;
    }

    /// <summary>
    /// Asks the user's consent once (the SDK remembers it); true when ads may be requested.
    /// </summary>
    public async Task<bool> InitAdMobWithConsentHandling()
    {
        var ads = CrossMauiMTAdmob.Current;
        if (ads.CanRequestAds)
            return true;

        return await ads.RequestConsentAsync();
    }

    /// <summary>
    /// Loads a rewarded ad of the given unit, or of the ad settings' unit; false when none loads.
    /// </summary>
    public async Task<bool> LoadReward(string adUnit = null)
    {
        var ads = CrossMauiMTAdmob.Current;
        var loaded = new TaskCompletionSource<bool>();
        EventHandler onLoaded = (s, e) => loaded.TrySetResult(true);
        EventHandler<AdErrorEventArgs> onFailed = (s, e) =>
        {
            DD.DL("Reward failed to load: " + e.ErrorMessage);
            loaded.TrySetResult(false);
        };
        ads.OnRewardedLoaded += onLoaded;
        ads.OnRewardedFailedToLoad += onFailed;
        try
        {
            ads.LoadRewarded(adUnit ?? _adSettings.AdUnitRewarded);
            var finished = await Task.WhenAny(loaded.Task, Task.Delay(TimeSpan.FromSeconds(30)));
            return finished == loaded.Task && loaded.Task.Result;
        }
        finally
        {
            ads.OnRewardedLoaded -= onLoaded;
            ads.OnRewardedFailedToLoad -= onFailed;
        }
    }

    public bool RewardLoaded()
    {
        return CrossMauiMTAdmob.Current.IsRewardedLoaded();
    }

    /// <summary>
    /// Shows the loaded ad; its outcome is awaited with WaitForRewardUserAction.
    /// </summary>
    public Task<bool> ShowReward()
    {
        if (!RewardLoaded())
            return Task.FromResult(false);

        _rewardResult = new TaskCompletionSource<int>();
        CrossMauiMTAdmob.Current.ShowRewarded();
        return Task.FromResult(true);
    }

    public async Task<bool> LoadAndShowReward(string adUnit)
    {
        return await LoadReward(adUnit) && await ShowReward();
    }

    /// <summary>
    /// The seconds unlocked when the reward was earned, 0 when the ad was closed early, -1 when
    /// no ad was shown.
    /// </summary>
    public async Task<int> WaitForRewardUserAction()
    {
        if (_rewardResult == null)
            return -1;

        var result = await _rewardResult.Task;
        _rewardResult = null;
        return result;
    }

    private void StartCountdown(int seconds)
    {
        _countdown?.Cancel();
        var countdown = _countdown = new CancellationTokenSource();
        AdTimeLeftSeconds = seconds;
        Task.Run(async () =>
        {
            while (AdTimeLeftSeconds > 0)
            {
                await Task.Delay(1000);
                if (countdown.IsCancellationRequested)
                    return;
                AdTimeLeftSeconds--;
            }

            DD.DL("Reward timed out");
            RewardTimeoutOccurred?.Invoke();
        });
    }
}
