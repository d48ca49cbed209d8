/*
 * Drives the subscription screen. Init fetches the first available product's localized price, then
 * LoadExistingSubs checks the device's current purchase against the server, shows restored,
 * expired or no-subscription text, and updates the saved Setting's Sbs flag. SubscribeCommand and
 * AckSubsCommand both go through PurchaseSubsOuter, which navigates to MainViewModel when
 * _subscribed is set and otherwise buys through SubscriptionService, recording the result with
 * EnableSubscriptionSettings. _subscribed, set by the Show*Ux helpers and
 * EnableSubscriptionSettings, decides whether the main button buys or navigates. Busy overlays are
 * shown before the long calls and hidden in finally blocks.
 */
using System.Windows.Input;
using Plugin.InAppBilling;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.ViewModels;

public class SubscribeViewModel : BaseViewModel
{
    /// <summary>
    /// Price text read by ShowNoSubUx; Init replaces "COST" with the store's localized price and
    /// currency code, and it stays "COST" if that lookup throws or returns no product.
    /// </summary>
    private string LocalPrice { get; set; } = "COST";
    /// <summary>
    /// Main button label; the Show*Ux helpers and EnableSubscriptionSettings set it together with
    /// the three line texts so the screen stays consistent.
    /// </summary>
    public string SubscribeButtonText
    {
        get => _subscribeButtonText;
        set
        {
            if (_subscribeButtonText == value)
                return;

            _subscribeButtonText = value;
            RaisePropertyChanged(() => SubscribeButtonText);
        }
    }

    public string Line1Text
    {
        get => _line1Text;
        set
        {
            if (_line1Text == value)
                return;

            _line1Text = value;
            RaisePropertyChanged(() => Line1Text);
        }
    }

    public string Line2Text
    {
        get => _line2Text;
        set
        {
            if (_line2Text == value)
                return;

            _line2Text = value;
            RaisePropertyChanged(() => Line2Text);
        }
    }

    public string Line3Text
    {
        get => _line3Text;
        set
        {
            if (_line3Text == value)
                return;

            _line3Text = value;
            RaisePropertyChanged(() => Line3Text);
        }
    }

    /// <summary>
    /// Unlike the text properties around it, this raises no property-changed notification when Init
    /// assigns it.
    /// </summary>
    public string WebSource { get; set; } = "";

    public bool ManageSubsVisible
    {
        get => _manageSubsVisible;
        set
        {
            if (_manageSubsVisible == value)
                return;

            _manageSubsVisible = value;
            RaisePropertyChanged(() => ManageSubsVisible);
        }
    }
    
    public bool DebugAckButtonVisible
    {
        get => _ackButtonVisible;
        set
        {
            if (_ackButtonVisible == value)
                return;

            _ackButtonVisible = value;
            RaisePropertyChanged(() => DebugAckButtonVisible);
        }
    }
    
    private bool _manageSubsVisible;
    private string _subscribeButtonText = "";
    private string _line1Text = "";
    private string _line2Text = "";
    private string _line3Text = "";
    private bool _ackButtonVisible;
    private readonly SubscriptionService _subscriptionService;
    private readonly SettingManager _settingManager;
    private readonly IDialogService _dialogService;
    private readonly IErrorLogService _errorLogService;
    private readonly SharedStateService _sharedStateService;
    /// <summary>
    /// True once LoadExistingSubs finds an unexpired paid subscription or a purchase is recorded as
    /// acknowledged; PurchaseSubsOuter reads it to choose between navigating and purchasing.
    /// </summary>
    private bool _subscribed;

    public SubscribeViewModel(SubscriptionService subscriptionService, SettingManager settingManager,
        IDialogService dialogService, IErrorLogService errorLogService, SharedStateService sharedStateService)
    {
        _subscriptionService = subscriptionService;
        _settingManager = settingManager;
        _dialogService = dialogService;
        _errorLogService = errorLogService;
        _sharedStateService = sharedStateService;
        Title = "Manage Subscription";
    }

    /// <summary>
    /// Being async void, this method cannot pass exceptions to its caller, so both try blocks log
    /// through the error service instead. The inner try keeps a failed price lookup from stopping
    /// LoadExistingSubs.
    /// </summary>
    public override async void Init(object initData)
    {
        try
        {
            DD.DL("Subscribe Init");
            base.Init(initData);
            try
            {
                // Only the first product returned is used. This must run before LoadExistingSubs,
                // because ShowNoSubUx copies LocalPrice into Line2Text when it is called.
                var localPrice = (await _subscriptionService.GetAvailableSubscriptions()).FirstOrDefault();
                if (localPrice != null)
                {
                    DD.DL("Local Price " + localPrice?.LocalizedPrice + " " + localPrice.CurrencyCode);
                    LocalPrice = localPrice?.LocalizedPrice + " " + localPrice.CurrencyCode;
                }
            }
            catch (Exception exception)
            {
                await _errorLogService.LogErrorAsync(exception, [
                    "SubscribeInitError"
                ]);
            }
            
            await LoadExistingSubs();
            WebSource = "https://www.tvfixtures.example/images/app/droid/html/subscribeyear1.html";
            DD.DL("Subscribe Init End");
        }
        catch (Exception exception)
        {
            await _errorLogService.LogErrorAsync(exception,[
                "SubscribeInitOuter"
            ]);    
        }
    }

    /// <summary>
    /// Expression-bodied property, so each read builds a new Command; failures to open the external
    /// browser go only to DD.DL.
    /// </summary>
    public ICommand OpenSubscriptionDetailsCommand => new Command(async () =>
    {
        var url = "https://www.tvfixtures.example/images/app/droid/html/subscribeyear1.html";
        try
        {
            await Browser.Default.OpenAsync(new Uri(url), BrowserLaunchMode.External);
        }
        catch (Exception ex)
        {
            DD.DL("Error opening browser: " + ex.Message);
        }
    });

    /// <summary>
    /// Copies the purchase's date, transaction ID, state and token into the saved Setting, resets
    /// the expiry, last-check and needs-ack dates to DateTime.MinValue, then chooses active or
    /// pending from IsAcknowledged. Throws on a null purchase; PurchaseSubs calls it only with a
    /// result whose state is Purchased.
    /// </summary>
    private async Task EnableSubscriptionSettings(InAppBillingPurchase purchase)
    {
        DD.DL("EnableSubscriptionSettings");
        if (purchase == null)
        {
            throw new Exception("Do not supply an invalid purchase");
        }
        
        var setting = await _settingManager.GetSetting();
        setting.SDate = purchase.TransactionDateUtc;
        setting.STransactionId = purchase.TransactionIdentifier;
        setting.SPaymentState = (int)purchase.State;
        setting.SExpiryDate = DateTime.MinValue;
        setting.SLastCheckDate = DateTime.MinValue;
        setting.SReceipt64 = purchase.PurchaseToken;
        setting.SNeedsAckDate = DateTime.MinValue;

        // A null IsAcknowledged counts as acknowledged; only an explicit false reaches the pending
        // branch, which clears Sbs and stores the transaction date in SNeedsAckDate.
        if (!purchase.IsAcknowledged.HasValue || purchase.IsAcknowledged.Value)
        {
            _subscribed = true;
            setting.Sbs = true;
            SubscribeButtonText = "View Match Schedules";
            setting.SIsAcknowledged = true;
            Line1Text = "Thank you.";
            Line2Text = "Your subscription is now active.";
            Line3Text = "Press View Match Schedules to see the latest fixtures.";
        }
        else
        {
            _subscribed = false;
            setting.Sbs = false;
            setting.SIsAcknowledged = false;
            setting.SNeedsAckDate = setting.SDate;
            ShowPaymentPendingSubUx(purchase);
        }

        // A single save after either branch persists both the active and the pending state.
        await _settingManager.SaveItemAsync(setting);
    }

    /// <summary>
    /// Looks up the device's current purchase, asks the server for its status and expiry, then
    /// picks the screen text and the Sbs setting from the result. The outer finally always sets
    /// progress to 1 and hides the busy overlay, including after the inner catch handles a failure.
    /// </summary>
    private async Task LoadExistingSubs()
    {
        try
        {
            try
            {
                DD.DL("LoadExistingSubs");
                ShowIsBusy("Checking Subscription", "Please wait, this can take a while ...");
            
                var existing = await _subscriptionService.GetCurrentSubscriptionDevice();
                DD.DL("GetCurrentSubscriptionDevice End");

                // With no purchase on the device, the screen falls straight to the no-subscription
                // text without contacting the server.
                if (existing != null)
                {
                    DD.DL("Existing Trans Id: " + existing.TransactionIdentifier);
                    DebugInAppBillingPurchaseDetails(existing);
                    var sub = await _subscriptionService.CheckSubscriptionStatusServer(existing);
                    IsBusyProgressAmount = 0.66f;
                    DD.DL("CheckSubscriptionStatusServer End");
                    var subExpiryTime = sub.ExpiryTime;
                    // ExpiryTime is converted from UTC to local time before it is compared with
                    // DateTime.Now; e.g. a UTC expiry of 10:00 becomes 12:00 in a UTC+2 zone.
                    var localExpiryDateTime = TimeZoneInfo.ConvertTimeFromUtc(subExpiryTime, TimeZoneInfo.Local);
                    DD.T("Subscription Expiry Date (Local): " + localExpiryDateTime);
                    // Only a PaymentReceived status changes the screen or Sbs; any other status
                    // leaves the text, the flag and the saved setting as they were.
                    if (sub.SimplifiedPaymentStatus == SimplifiedPaymentStatus.PaymentReceived)
                    {
                        // An expired date clears Sbs and shows the expired text; a future date
                        // shows a toast, the restored text, and sets Sbs.
                        if (localExpiryDateTime < DateTime.Now)
                        {
                            ShowExpiredSubUx(existing.AutoRenewing, localExpiryDateTime);
                            var settings = await _settingManager.GetSetting();
                            settings.Sbs = false;
                            await _settingManager.SaveItemAsync(settings);
                        }
                        else
                        {
                            await _dialogService.DisplayToast("Auto-Restored Subscription");
                            ShowRestoredSubUx(existing.AutoRenewing, localExpiryDateTime);
                            var settings = await _settingManager.GetSetting();
                            settings.Sbs = true;
                            await _settingManager.SaveItemAsync(settings);
                        }
                    }
                }
                else
                {
                    ShowNoSubUx();
                }
            }
            catch (Exception ex)
            {
                // Any exception in the lookup, server check or save shows the no-subscription text
                // plus a connection toast, and the exception goes only to the console.
                ShowNoSubUx();
                await _dialogService.DisplayToast(
                    "Error Restoring Subscription, Please check connection and try again");
                Console.WriteLine(ex);
            }
        }
        finally
        {
            IsBusyProgressAmount = 1;
            HideIsBusy();
        }
    }

    /// <summary>
    /// Writes the purchase's fields through DD for diagnostics; LoadExistingSubs calls it before
    /// the server check.
    /// </summary>
    private void DebugInAppBillingPurchaseDetails(InAppBillingPurchase existing)
    {
        DD.T("------------------------------------------------");
        DD.T("Local Subscription Details");
        DD.T("------------------------------------------------");
        DD.DL($"AutoRenewing: {existing.AutoRenewing}");
        DD.DL($"ConsumptionState: {existing.ConsumptionState}");
        DD.DL($"State: {existing.State}");
        DD.DL($"TransactionDateUtc: {existing.TransactionDateUtc}");
        DD.DL("TransactionIdentifier: " + existing.TransactionIdentifier);
        DD.T("OriginalJson: " + existing.OriginalJson);
        DD.T($"IsAcknowledged: {existing.IsAcknowledged}");
        DD.T("ProductId: " + existing.ProductId);
        DD.T("PurchaseToken: " + existing.PurchaseToken);
        DD.T("Signature: " + existing.Signature);
        DD.T("PurchaseToken: " + existing.PurchaseToken);
        DD.T("Id: " + existing.Id);
    }

    /// <summary>
    /// Clears _subscribed so the button starts a new purchase; the deadline line formats the
    /// transaction date as day, abbreviated month and four-digit year.
    /// </summary>
    private void ShowPaymentPendingSubUx(InAppBillingPurchase existing)
    {
        DD.T("Payment Pending");
        SubscribeButtonText = "Payment Pending";
        _subscribed = false;
        Line1Text = "You have attempted to subscribe but payment is pending.";
        Line2Text = "Please complete your payment within 3 days of " +
                    existing.TransactionDateUtc.ToString("dd MMM yyyy") + ".";
        Line3Text = "Return to this screen to complete your subscription.";
        ManageSubsVisible = false;
    }

    /// <summary>
    /// Sets _subscribed so the next button press navigates instead of buying. The expiry line uses
    /// DateTime's default ToString, so its format follows the current culture.
    /// </summary>
    private void ShowRestoredSubUx(bool autoRenew, DateTime? expiryDate = null)
    {
        DD.T("Existing Subscription");
        ManageSubsVisible = true;
        SubscribeButtonText = "View Schedules";
        _subscribed = true;
        Line1Text = "We have automatically restored your subscription.";
        Line2Text = expiryDate.HasValue ? $"Subscription active until {expiryDate}." : "Subscription active.";
        Line3Text = "Press View Schedules to see the latest fixtures.";
    }
    
    /// <summary>
    /// Clears _subscribed and hides the manage-subscription option, so the button starts a new
    /// purchase.
    /// </summary>
    private void ShowExpiredSubUx(bool autoRenew, DateTime? expiryDate = null)
    {
        DD.T("Expired Subscription");
        SubscribeButtonText = "Subscribe Now";
        _subscribed = false;
        Line1Text = "Your subscription has expired.";
        Line2Text = expiryDate.HasValue ? $"Subscription expired on until {expiryDate}." : "Subscription active.";
        Line3Text = "Please resubscribe to see the latest fixtures.";
        ManageSubsVisible = false;
    }
    
    private void ShowJustPaidSubUx()
    {
        DD.T("Paid for Subscription");
        ManageSubsVisible = true;
        SubscribeButtonText = "View Match Schedules";
        Line1Text = "Thank you.";
        Line2Text = "Your subscription is now active.";
        Line3Text = "Please View Match Schedules.";
    }

    /// <summary>
    /// Reads LocalPrice at call time, so the price line shows whatever Init stored before
    /// LoadExistingSubs ran; it leaves _subscribed unchanged.
    /// </summary>
    private void ShowNoSubUx()
    {
        DD.T("No Existing Subscription");
        SubscribeButtonText = "Subscribe Now";
        Line1Text = "'Subscribe Now' to get access to all fixtures.";
        Line2Text = "No Advertising, No Waiting. All for only " + LocalPrice +
                    " per year.";
        Line3Text =
            "Subscription automatically renews YEARLY unless auto-renew is turned off at least 24-hours before the end of the current period.  For more details click 'Browse Subscription Terms'.";
        ManageSubsVisible = false;
    }

    /// <summary>
    /// Passes a fixed product ID to SubscriptionService.ManageSubscription; a new Command is built
    /// on each read.
    /// </summary>
    public ICommand ManageSubsCommand => new Command(async () =>
    {
        await _subscriptionService.ManageSubscription("yearly.2024");
    });
    
    /// <summary>
    /// Follows the same path as SubscribeCommand but passes autoAck as false; errors are logged
    /// under the same tag as CheckServerSubsCommand.
    /// </summary>
    public ICommand AckSubsCommand => new Command(async () =>
    {
        try
        {
            await PurchaseSubsOuter(false);
        }
        catch (Exception e)
        {
            await _errorLogService.LogErrorAsync(e, [
                "CheckSubsOuter"
            ]);
            DD.DL(e.ToString());
        }
        finally
        {
            HideIsBusy();
        }
    });

    /// <summary>
    /// Reports the server-side expiry as a toast without changing the settings or the screen text.
    /// It compares DateTime.UtcNow with ExpiryTime directly, while LoadExistingSubs converts to
    /// local time first.
    /// </summary>
    public ICommand CheckServerSubsCommand => new Command(async () =>
    {
        try
        {
            ShowIsBusy("Checking Subs");

            var exiting = await _subscriptionService.GetCurrentSubscriptionDevice();

            // Returning inside the try still runs the finally, so the busy overlay is hidden.
            if (exiting == null)
            {
                DD.T("No valid current sub");
                return;
            }

            // The inner catch keeps server errors from reaching the outer error-log call; they go
            // only to DD.T and the console.
            try
            {
                var state = await _subscriptionService.CheckSubscriptionStatusServer(exiting);
                var stateExpiryTime = state.ExpiryTime;

                if (DateTime.UtcNow > stateExpiryTime)
                {
                    await _dialogService.DisplayToast("Your subscription has expired on : " + stateExpiryTime);
                    return;
                }

                await _dialogService.DisplayToast(
                    $"Your subscription is valid until : {stateExpiryTime}, AutoRenew {state.AutoRenew}");
            }
            catch (Exception exception)
            {
                DD.T("Error Checking Server Subs");
                Console.WriteLine(exception);
            }
        }
        catch (Exception e)
        {
            await _errorLogService.LogErrorAsync(e, [
                "CheckSubsOuter"
            ]);
            DD.DL(e.ToString());
        }
        finally
        {
            HideIsBusy();
        }
    });

    /// <summary>
    /// The finally hides the busy overlay that PurchaseSubs shows, including when the purchase
    /// throws.
    /// </summary>
    public ICommand SubscribeCommand => new Command(async () =>
    {
        try
        {
            await PurchaseSubsOuter();
        }
        catch (Exception e)
        {
            await _errorLogService.LogErrorAsync(e, new List<string> {"SubscribeCommand"});
            DD.DL(e.ToString());
        }
        finally
        {
            HideIsBusy();
        }
    });

    /// <summary>
    /// When _subscribed is set, this shows a toast, waits one second, clears LastCommand and
    /// switches the root page to MainViewModel instead of buying.
    /// </summary>
    private async Task PurchaseSubsOuter(bool autoAck = true)
    {
        if (_subscribed)
        {
            DD.T("Already Subscribed, Show Fixtures");
            await _dialogService.DisplayToast("Loading Schedules");
            await Task.Delay(1000);
            _sharedStateService.LastCommand = "";
            await CoreMethods.SwitchSelectedRootPageModel<MainViewModel>();
            return;
        }

        await PurchaseSubs(autoAck);
    }

    /// <summary>
    /// autoAck is passed straight to SubscriptionService.PurchaseSubscription; the busy overlay
    /// shown here is hidden by the calling command's finally.
    /// </summary>
    private async Task PurchaseSubs(bool autoAck = true)
    {
        DD.T("Purchasing Subscription");
        ShowIsBusy("Purchasing Subscription", "Please wait ... this may take a while");
        var result = await _subscriptionService.PurchaseSubscription(autoAck);

        // There are three outcomes: a Purchased state records the subscription, any other state of
        // a non-null result logs that state and shows a toast, and a null result shows the same
        // failure toast.
        switch (result)
        {
            case not null when result.Purchase.State == PurchaseState.Purchased:
                await EnableSubscriptionSettings(result.Purchase);
                break;
            case not null:
                DD.T("Payment Failed: " + result.Purchase.State);
                await _dialogService.DisplayToast(
                    "Subscription Failed.  Please check connection and try again.");
                break;
            default:
                await _dialogService.DisplayToast(
                    "Subscription Failed.  Please check connection and try again.");
                break;
        }
    }
}
