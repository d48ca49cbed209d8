/*
 * Decides when to prompt for a review or a subscription from counters and timestamps in the stored
 * setting, and records when each prompt was shown. ShowReview and ShowSubs only read the setting.
 * ReviewAsked and SubsAsked write the matching timestamp, which restarts the interval checked the
 * next time. All times here use local DateTime.Now.
 */
using System;
using System.Threading.Tasks;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.Services
{
    public class UpsellService
    {
        private readonly SettingManager _settingManager;
        private readonly TimeSpan _reviewPromptInterval = TimeSpan.FromDays(60);
        private readonly TimeSpan _subscriptionPromptInterval = TimeSpan.FromDays(30);
        /// <summary>
        /// Measured from SDate and used only by ShowReview.
        /// </summary>
        private readonly TimeSpan _subscriptionInitialPromptInterval = TimeSpan.FromDays(15);

        private readonly int _minAppRefreshesForReview = 100;
        private readonly int _minGamesViewedForSubscription = 25;

        public UpsellService(SettingManager settingManager)
        {
            _settingManager = settingManager;
        }

        /// <summary>
        /// All four conditions must hold, so only subscribers are asked for a review. Example:
        /// subscribed, last asked 61 days ago, 120 refreshes, SDate 20 days ago gives true; with 99
        /// refreshes it gives false.
        /// </summary>
        public async Task<bool> ShowReview()
        {
            var setting = await _settingManager.GetSetting();

            var isSubscribed = setting.Sbs;
            // An unset DateTime.MinValue timestamp gives a huge difference, so it counts as
            // elapsed.
            var reviewIntervalElapsed = DateTime.Now - setting.StatLastReviewAskedFor >= _reviewPromptInterval;
            var subscriptionPromptIntervalElapsed = DateTime.Now - setting.SDate >= _subscriptionInitialPromptInterval;
            var sufficientAppRefreshes = setting.StatAppRefreshed >= _minAppRefreshesForReview;

            var decision = isSubscribed &&
                   reviewIntervalElapsed &&
                   sufficientAppRefreshes &&
                   subscriptionPromptIntervalElapsed;

            DD.T($"[ShowReview] IsSubscribed: {isSubscribed}");
            DD.T($"[ShowReview] ReviewIntervalElapsed ({DateTime.Now - setting.StatLastReviewAskedFor} > {_reviewPromptInterval} days): {reviewIntervalElapsed}");
            DD.T($"[ShowReview] SufficientAppRefreshes (>= {_minAppRefreshesForReview}): {sufficientAppRefreshes} (Current: {setting.StatAppRefreshed})");
            DD.T($"[ShowReview] SubscriptionElapsed ({DateTime.Now - setting.SDate} > {_subscriptionInitialPromptInterval} days from SDate): {subscriptionPromptIntervalElapsed}");
            DD.T($"[ShowReview] Final Decision: {decision}");

            return decision;
        }

        /// <summary>
        /// Subscribers are never prompted. Both tests use &gt;=. Example: exactly 30 days since the
        /// last ask and 25 games viewed gives true.
        /// </summary>
        public async Task<bool> ShowSubs()
        {
            var setting = await _settingManager.GetSetting();
            if (setting.Sbs)
                return false;

            var subscriptionIntervalElapsed = DateTime.Now - setting.StatLastSubsAskedFor >= _subscriptionPromptInterval;
            var sufficientGamesViewed = setting.StatGamesViewed >= _minGamesViewedForSubscription;

            var decision = subscriptionIntervalElapsed && sufficientGamesViewed;

            DD.T($"[ShowSubs] SubscriptionIntervalElapsed ({DateTime.Now - setting.StatLastSubsAskedFor} > {_subscriptionPromptInterval}): {subscriptionIntervalElapsed}");
            DD.T($"[ShowSubs] SufficientGamesViewed (>= {_minGamesViewedForSubscription}): {sufficientGamesViewed} (Current: {setting.StatGamesViewed})");
            DD.T($"[ShowSubs] Final Decision: {decision}");

            return decision;
        }

        public async Task ReviewAsked()
        {
            var setting = await _settingManager.GetSetting();
            // Calling this after a prompt keeps ShowReview false for the next 60 days.
            setting.StatLastReviewAskedFor = DateTime.Now;

            await _settingManager.Update(setting);

            DD.T($"[ReviewAsked] StatLastReviewAskedFor updated to {setting.StatLastReviewAskedFor}");
        }

        public async Task SubsAsked()
        {
            var setting = await _settingManager.GetSetting();
            // Calling this after a prompt keeps ShowSubs false for the next 30 days.
            setting.StatLastSubsAskedFor = DateTime.Now;

            await _settingManager.Update(setting);

            DD.T($"[SubsAsked] StatLastSubsAskedFor updated to {setting.StatLastSubsAskedFor}");
        }
    }
}
