// Stand-in for the Plugin.MauiMTAdmob package (AdMob rewarded ads and the consent flow).
// No ad network here: consent is answered "granted" (no consent form can be shown) and kept until
// Reset(); LoadRewarded fails with "no fill" unless a test called GiveTestRewardedAd(...) first.
// Events are raised asynchronously, after a short delay, as a real SDK would.
namespace Plugin.MauiMTAdmob
{
    public class AdErrorEventArgs : EventArgs
    {
        public AdErrorEventArgs(string errorMessage) => ErrorMessage = errorMessage;
        public string ErrorMessage { get; }
    }

    public class RewardEarnedEventArgs : EventArgs
    {
        public RewardEarnedEventArgs(int rewardAmount, string rewardType)
        {
            RewardAmount = rewardAmount;
            RewardType = rewardType;
        }
        public int RewardAmount { get; }
        public string RewardType { get; }
    }

    public static class CrossMauiMTAdmob
    {
        public static MauiMTAdmobImplementation Current { get; } = new MauiMTAdmobImplementation();
    }

    public class MauiMTAdmobImplementation
    {
        private const int EventDelayMs = 30;
        private readonly object _gate = new();
        private bool _consentGiven;
        private (bool EarnsReward, int Amount, string Type)? _testAd;   // given, not yet loaded
        private (bool EarnsReward, int Amount, string Type)? _loadedAd;  // loaded, not yet shown

        public event EventHandler OnRewardedLoaded;
        public event EventHandler<AdErrorEventArgs> OnRewardedFailedToLoad;
        public event EventHandler OnRewardedClosed;
        public event EventHandler<AdErrorEventArgs> OnRewardedFailedToShow;
        public event EventHandler<RewardEarnedEventArgs> OnUserEarnedReward;

        /// <summary>True once consent has been obtained (and until Reset).</summary>
        public bool CanRequestAds { get { lock (_gate) return _consentGiven; } }

        /// <summary>Records and returns the user's consent; answered "granted" here.</summary>
        public Task<bool> RequestConsentAsync()
        {
            lock (_gate) _consentGiven = true;
            return Task.FromResult(true);
        }

        /// <summary>Forgets the consent answer (and any loaded ad).</summary>
        public void Reset()
        {
            lock (_gate)
            {
                _consentGiven = false;
                _loadedAd = null;
            }
        }

        public void LoadRewarded(string adUnitId)
        {
            string error = null;
            lock (_gate)
            {
                if (!_consentGiven)
                    error = "Cannot request ads: consent has not been obtained.";
                else if (_testAd == null)
                    error = $"No fill: no rewarded ad available for '{adUnitId}'.";
                else
                {
                    _loadedAd = _testAd;
                    _testAd = null;
                }
            }
            if (error != null)
                Raise(() => OnRewardedFailedToLoad?.Invoke(this, new AdErrorEventArgs(error)));
            else
                Raise(() => OnRewardedLoaded?.Invoke(this, EventArgs.Empty));
        }

        public bool IsRewardedLoaded()
        {
            lock (_gate) return _loadedAd != null;
        }

        public void ShowRewarded()
        {
            (bool EarnsReward, int Amount, string Type)? ad;
            lock (_gate)
            {
                ad = _loadedAd;
                _loadedAd = null;
            }
            if (ad == null)
            {
                Raise(() => OnRewardedFailedToShow?.Invoke(this, new AdErrorEventArgs("No rewarded ad is loaded.")));
                return;
            }
            var shown = ad.Value;
            Raise(() => { if (shown.EarnsReward) OnUserEarnedReward?.Invoke(this, new RewardEarnedEventArgs(shown.Amount, shown.Type)); },
                  () => OnRewardedClosed?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// Test hook: the next LoadRewarded succeeds and the following ShowRewarded shows the ad,
        /// then raises OnUserEarnedReward (if <paramref name="earnsReward"/>) and OnRewardedClosed.
        /// </summary>
        public void GiveTestRewardedAd(bool earnsReward, int rewardAmount = 1, string rewardType = "reward")
        {
            lock (_gate) _testAd = (earnsReward, rewardAmount, rewardType);
        }

        // Runs the handlers in order on a background thread, each after a short delay.
        private static void Raise(params Action[] steps)
        {
            _ = Task.Run(async () =>
            {
                foreach (var step in steps)
                {
                    await Task.Delay(EventDelayMs);
                    try { step(); }
                    catch (Exception ex) { Console.WriteLine($"[MTAdmob] event handler threw: {ex}"); }
                }
            });
        }
    }
}
