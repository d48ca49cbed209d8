/*
 * Manages one store subscription through the in-app billing plugin: buying it, acknowledging it,
 * reading product and purchase info, and deciding whether it is still valid. Each billing call
 * connects, does its work and disconnects in a finally block, so every method opens its own
 * connection. AcknowledgePurchase is called from inside PurchaseSubscription's connection and
 * opens another. Validity and acknowledgment state live in the stored setting read and saved
 * through SettingManager. CheckSubsStillValidPeriodically trusts a future SExpiryDate and
 * otherwise asks the device for the purchase and the server, via DataManager, for its state. Most
 * failures are logged and turned into null or false; CheckSubscriptionStatusServer rethrows
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Plugin.InAppBilling;
using LANBELIO.MAUI.Platform.Core.Database;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.Services
{
    public class SubscriptionService : ISubscriptionService
    {
        private readonly IErrorLogService _errorLogService;
        private readonly SettingManager _settingManager;
        private readonly DataManager _dataManager;

        /// <summary>
        /// Product id used to buy, to look up product info, to pick the matching device purchase,
        /// and as ManageSubscription's default sku.
        /// </summary>
        private const string SubscriptionId = "yearly.2024";

        public SubscriptionService(IErrorLogService errorLogService, SettingManager settingManager, DataManager dataManager)
        {
            _errorLogService = errorLogService;
            _settingManager = settingManager;
            _dataManager = dataManager;
        }

        #region Purchase and Acknowledge

        /// <summary>
        /// Returns a result only when the store reports the state Purchased. It returns null when
        /// billing is unsupported, the connection fails, the purchase is null, the state is
        /// anything else, or an exception is caught. autoAck false skips acknowledgment entirely.
        /// </summary>
        public async Task<PurchaseResult?> PurchaseSubscription(bool autoAck = true)
        {
            await _dataManager.Log("PurchaseSubscription", autoAck.ToString(), "");

            // Returning here happens before the try, so the finally block does not run and
            // DisconnectAsync is never called for an unopened connection.
            if (!CrossInAppBilling.IsSupported)
                return null;

            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                    return null;

                var purchase = await billing.PurchaseAsync(SubscriptionId, ItemType.Subscription);
                if (purchase == null)
                    return null;

                if (purchase.State == PurchaseState.Purchased)
                {
                    if (autoAck)
                    {
                        DD.DL("Auto Acknowledge Purchase");
                        // AcknowledgePurchase connects and disconnects on its own and returns null
                        // when it cannot connect or fails.
                        var ackSuccess = await AcknowledgePurchase(purchase.PurchaseToken);
                        // A null or empty result falls back to the default tuple (null, false), so
                        // IsAcknowledged keeps the value the store returned.
                        var firstAck = ackSuccess?.FirstOrDefault() ?? default((string, bool));
                        if (firstAck.Item2)
                        {
                            // Only the returned purchase object is marked; the stored setting is
                            // not touched here.
                            purchase.IsAcknowledged = true;
                        }
                    }
                    else
                    {
                        DD.DL("DEBUG SKIPPED Auto Acknowledge Purchase");
                    }

                    return new PurchaseResult { Purchase = purchase };
                }
            }
            catch (InAppBillingPurchaseException ex)
            {
                // HandleExceptionAsync logs the error and also overwrites the setting's
                // SubscribeError with the tag and the exception text.
                await HandleExceptionAsync(ex, nameof(PurchaseSubscription) + "Exception");
                return null;
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex, nameof(PurchaseSubscription) + ":GeneralException");
                return null;
            }
            finally
            {
                // Runs after every return inside the try and catches, including the successful
                // one, so the connection is always closed.
                await billing.DisconnectAsync();
            }

            // Reached when the purchase state is anything other than Purchased.
            return null;
        }

        /// <summary>
        /// Acknowledges a purchase using FinalizePurchaseAsync from the InAppBilling plugin.
        /// </summary>
        private async Task<IEnumerable<(string, bool)>> AcknowledgePurchase(string purchaseToken)
        {
            // Thrown before connecting and not caught here. In both callers it lands in their
            // general catch blocks.
            if (string.IsNullOrWhiteSpace(purchaseToken))
                throw new ArgumentException("Purchase token is required", nameof(purchaseToken));

            var billing = CrossInAppBilling.Current;
            // Stays null when the connection fails, which callers read as "not acknowledged".
            IEnumerable<(string, bool)>? output = null;
            try
            {
                bool isConnected = await billing.ConnectAsync(true);
                if (isConnected)
                {
                    // Callers look only at the bool of the first returned pair.
                    output = await billing.FinalizePurchaseAsync(purchaseToken);
                }
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex, nameof(AcknowledgePurchase));
                output = null;
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            return output;
        }

        #endregion

        #region Get Subs Info

        /// <summary>
        /// Returns store product info for the single subscription id. It returns null on a failed
        /// connection or an exception; exceptions go only to the debug log, not the error log.
        /// </summary>
        public async Task<IEnumerable<InAppBillingProduct>?> GetAvailableSubscriptions()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                    return null;

                return await billing.GetProductInfoAsync(ItemType.Subscription, new[] { SubscriptionId });
            }
            catch (Exception ex)
            {
                DD.DL(ex.ToString());
                return null;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Returns the device's subscription purchase whose ProductId equals SubscriptionId. It
        /// returns null when none exists, the connection fails, or an exception is caught.
        /// </summary>
        public async Task<InAppBillingPurchase?> GetCurrentSubscriptionDevice()
        {
            DD.DL($"Current Subscription Device");
            var billing = CrossInAppBilling.Current;
            try
            {
                DD.DL($"Current Subscription Device : {nameof(billing.ConnectAsync)}");
                
                // --- Connect to Billing with detailed debug ---
                try
                {
                    DD.DL("Trying to connect to billing service.");
                    // Reuses an existing connection instead of reconnecting, but the finally block
                    // still disconnects it.
                    var connected = billing.IsConnected;
                    DD.DL("IsConnected : " + connected);

                    if (!connected)
                    {
                        connected = await billing.ConnectAsync(true);
                    }

                    if (!connected)
                    {
                        DD.DL("Billing service connection failed.");
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    DD.DL("Error connecting to billing: " + ex.Message + " - " + ex.StackTrace);
                    // The rethrow is caught by the outer catch, which logs it and returns null, so
                    // callers never see the exception.
                    throw;
                }

                // --- Fetch subscription purchases with simplified debug ---
                DD.DL($"Current Subscription Device : {nameof(billing.GetPurchasesAsync)}");
                IEnumerable<InAppBillingPurchase>? subs = await billing.GetPurchasesAsync(ItemType.Subscription);

                DD.DL($"Current Subscription Device : Any Subs");
                // A null purchase list gives null here rather than throwing.
                var yearlySub = subs?.FirstOrDefault(p => p.ProductId == SubscriptionId);
                return yearlySub;
            }
            catch (Exception ex)
            {
                DD.DL(ex.ToString());
                return null;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Opens a store page chosen by platform. On Android the sku and package name are added
        /// unless the sku is blank. Other platforms leave url empty and nothing is opened.
        /// </summary>
        public async Task ManageSubscription(string sku = SubscriptionId)
        {
            // Open the user’s subscription management page in the store
            string url = string.Empty;

            // Determine the platform
            var platform = DeviceInfo.Platform;
            if (platform == DevicePlatform.iOS)
                url = "https://support.apple.com/HT202039";
            else if (platform == DevicePlatform.Android)
            {
                // If no SKU, just open generic Google Play subscriptions page
                if (string.IsNullOrWhiteSpace(sku))
                    url = "https://play.google.com/store/account/subscriptions";
                else
                {
                    // Include the package and SKU
                    url = $"https://play.google.com/store/account/subscriptions?sku={sku}&package={Microsoft.Maui.ApplicationModel.AppInfo.PackageName}";
                }
            }

            if (string.IsNullOrWhiteSpace(url))
                return; // no platform support

            // Launch in system browser
            await Browser.OpenAsync(url);
        }

        /// <summary>
        /// Always sends the purchase token to the Android check, whatever the platform. Failures
        /// are logged to both logs and then rethrown to the caller.
        /// </summary>
        public async Task<SubscriptionState> CheckSubscriptionStatusServer(InAppBillingPurchase purchase, CancellationToken cts = default)
        {
            try
            {
                // For Android, call the Android subscription check endpoint.
                return await _dataManager.CheckSubscriptionAndroid(purchase.PurchaseToken, cts);
            }
            catch (Exception ex)
            {
                await _errorLogService.LogErrorAsync(ex, new List<string> { nameof(CheckSubscriptionStatusServer) });
                LANBELIO.MAUI.Platform.Core.Shared.DD.DL(ex.ToString());
                throw;
            }
        }

        #endregion

        #region Checking Subs Validity

        /// <summary>
        /// Returns true either from the cached expiry or after the server confirms payment;
        /// otherwise false. Example: SExpiryDate one day ahead gives true with no billing or server
        /// call. An expired or MinValue date leads to a device lookup and then a server check.
        /// </summary>
        public async Task<bool> CheckSubsStillValidPeriodically()
        {
            try
            {
                DD.DL($"Checking Subs Validity");

                var setting = await _settingManager.GetSetting();

                // No store or server call is made unless Sbs is set; this method never sets Sbs to
                // false.
                if (!setting.Sbs)
                {
                    DD.DL("No subs to check");
                    return false;
                }

                // DateTime.MinValue marks that no server expiry has been stored yet.
                if (setting.SExpiryDate != DateTime.MinValue &&
                    setting.SExpiryDate > DateTime.UtcNow)
                {
                    DD.DL($"Subs valid, will not Expire to {(setting.SExpiryDate)}");
                    return true;
                }

                DD.DL(setting.SExpiryDate == DateTime.MinValue
                    ? $"Subs + No stored server expiry, check needed"
                    : $"Subs + Sub Expired on {(setting.SExpiryDate)}, check needed");

                var activeSubscription = await GetCurrentSubscriptionDevice();
                if (activeSubscription == null)
                {
                    Console.WriteLine($"Local device Subs not active");
                    return false;
                }

                DD.DL($"CheckSubscriptionStatusServer Validity");
                var state = await CheckSubscriptionStatusServer(activeSubscription);

                state.PrintObjectAsJson();
                
                DD.DL($"Subscription Expiry Date: {state.ExpiryTime}");

                // Only PaymentReceived counts. Any other status returns false without saving, so
                // the old expiry stays and the next call checks again.
                if (state.SimplifiedPaymentStatus != SimplifiedPaymentStatus.PaymentReceived)
                {
                    DD.DL($"Subs not active, Subscription Payment State: {state.SimplifiedPaymentStatus}");
                    return false;
                }

                // ExpiryTime is compared with UtcNow, the same clock used for SExpiryDate above.
                if (DateTime.UtcNow > state.ExpiryTime)
                {
                    Console.WriteLine($"Expired {state.ExpiryTime}");
                    return false;
                }

                Console.WriteLine($"Sub valid, expires at {state.ExpiryTime}");

                // Saved only on success. The new SExpiryDate lets later calls take the shortcut at
                // the top until that time passes.
                setting.Sbs = true;
                setting.SExpiryDate = state.ExpiryTime;
                setting.SLastCheckDate = DateTime.UtcNow;

                await _settingManager.SaveItemAsync(setting);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including the one rethrown by CheckSubscriptionStatusServer, ends
                // here and the method returns false.
                await _errorLogService.LogErrorAsync(ex, new List<string> { "CheckSubsPeriodically" });
                DD.DL(ex.ToString());
            }

            return false;
        }
        #endregion

        #region Acknowledgment Enforcement

        /// <summary>
        /// Held in memory per instance and never persisted, so a new instance tries at once. It is
        /// set after a successful acknowledgment or when no device purchase is found, but not when
        /// acknowledgment itself fails.
        /// </summary>
        private DateTime? _lastAckCheckTime = null;

        /// <summary>
        /// If the user’s purchase is not acknowledged, attempt to acknowledge it now.
        /// </summary>
        public async Task EnsureAcknowledgedIfRequired()
        {
            try
            {
                Console.WriteLine($"Checking Acknowledgement Status");

                var setting = await _settingManager.GetSetting();

                if (!setting.SIsAcknowledged)
                {
                    DD.DL($"Acknowledging Subscription Required for Android");

                    // Example: a last attempt 10 minutes ago returns here, while 25 minutes ago
                    // goes on to try again.
                    if (_lastAckCheckTime.HasValue && (DateTime.UtcNow - _lastAckCheckTime.Value).TotalMinutes < 20)
                    {
                        DD.DL($"Acknowledgment check not needed yet (hourly check).");
                        return;
                    }

                    // Attempt to get current subscription
                    var activeSubscription = await GetCurrentSubscriptionDevice();
                    if (activeSubscription != null)
                    {
                        // Attempt to acknowledge
                        var acknowledged = (await AcknowledgePurchase(activeSubscription.PurchaseToken))?
                            .FirstOrDefault() ?? default((string, bool));

                        // On success the setting is marked acknowledged and SNeedsAckDate is reset
                        // to MinValue before saving. A save result of 1 is the only case logged as
                        // complete.
                        if (acknowledged.Item2)
                        {
                            setting.SIsAcknowledged = true;
                            setting.SNeedsAckDate = DateTime.MinValue;
                            _lastAckCheckTime = DateTime.UtcNow;

                            var saveResult = await _settingManager.SaveItemAsync(setting);
                            if (saveResult == 1)
                            {
                                DD.DL($"Acknowledging Complete");
                                return;
                            }
                        }

                        // Reached when acknowledgment fails or the save returns something other
                        // than 1; the timer stays unchanged in the failure case.
                        return;
                    }

                    // No device purchase was found; the timer starts so the next attempt waits 20
                    // minutes.
                    _lastAckCheckTime = DateTime.UtcNow;
                    DD.DL($"Acknowledgment attempt failed, will retry.");
                }
                else
                {
                    DD.DL($"Nothing to Acknowledge or Subscription is already acknowledged.");
                    return;
                }
            }
            catch (Exception ex)
            {
                await _errorLogService.LogErrorAsync(ex, new List<string> { nameof(EnsureAcknowledgedIfRequired) });
                DD.DL(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Logs the exception under the given tag, then stores "tag: exception" in SubscribeError,
        /// replacing any earlier error.
        /// </summary>
        private async Task HandleExceptionAsync(Exception ex, string tag)
        {
            await _errorLogService.LogErrorAsync(ex, new List<string> { tag });

            // store error info in settings
            var setting = await _settingManager.GetSetting();
            setting.SubscribeError = $"{tag}: {ex}";
            await _settingManager.SaveItemAsync(setting);
        }
    }
}
