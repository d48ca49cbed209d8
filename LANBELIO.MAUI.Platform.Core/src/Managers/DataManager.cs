/*
 * Wraps the API client so the app can sync data, check Android and Apple subscriptions, and fetch
 * lockdown days, version info and ad settings, and can also send log lines to the server. The
 * constructor fixes the base URL and a lowercased token, and every request reuses that token as
 * its Pk or ApiToken. Server DTOs are copied into app-side models, and subscription replies are
 * reduced to a SubscriptionState through per-store integer mappings. Log and RefreshLockdownInfo
 * swallow failures, CheckSubscriptionStatusApple logs and rethrows, and the other server calls let
 * exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LANBELIO.MAUI.CoreApiClient;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Platform.Core.Services;
using LANBELIO.MAUI.Platform.Core.Shared;
using AppInfo = LANBELIO.MAUI.Platform.Core.Shared.AppInfo;
using SyncData = LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity.SyncData;
using SubscriptionPurchaseDto = LANBELIO.MAUI.Shared.Models.SubscriptionPurchaseDto;

namespace LANBELIO.MAUI.Platform.Core.Managers;

public class DataManager
{
    /// <summary>
    /// Sent as the Platform field on sync, lockdown, version and ad-settings requests; nothing in
    /// this class changes it.
    /// </summary>
    private string _platform = "android";
    private string _version;
    private const string devApiUrl = "https://dev.example/apimaui30/";
    private const string apiLiveUrl = "https://api.example:8443/liveapi30/";
    private readonly LanbelioApiClient _lanbelioApiClient;
    /// <summary>
    /// Lowercased once in the constructor and passed as Pk or ApiToken on every request made here.
    /// </summary>
    private readonly string _pk;
    private readonly IErrorLogService _errorLogService ;

    /// <summary>
    /// The LANBELIO_API_URL environment variable, when set and non-empty, replaces the built-in
    /// base URL; otherwise the live URL is used.
    /// </summary>
    public DataManager(IErrorLogService errorLogService)
    {
        _errorLogService = errorLogService;
        _version = Microsoft.Maui.ApplicationModel.AppInfo.VersionString;
        var apiPath = devApiUrl;
        System.Console.WriteLine("LIVE API");
        apiPath = apiLiveUrl;
        if (Environment.GetEnvironmentVariable("LANBELIO_API_URL") is { Length: > 0 } localApiUrl) apiPath = localApiUrl;
        DD.DL("Error Reporting Online");

        // Lowercasing happens here, so the server always receives the lowercase form of the token.
        _pk = "YOUR_API_TOKEN".ToLower();
        _lanbelioApiClient = new LanbelioApiClient();
        _lanbelioApiClient.SetBase(apiPath);
    }


    /// <summary>
    /// Returns null for every receipt and makes no server call.
    /// </summary>
    public AppleReceiptVerifyResult VerifyReceipt(string receipt64)
    {
        return null;
    }


    /// <summary>
    /// Sends the last sync time and returns the server's delta mapped into the local SyncData
    /// entity by Mapper.
    /// </summary>
    public async Task<SyncData> SyncData(DateTime lastsync, CancellationToken cts)
    {
        // new DateTimeOffset(lastsync) takes its offset from lastsync.Kind: a Utc value gets a
        // zero offset, while a Local or Unspecified value gets the device's local offset.
        CoreApiClient.SyncDataDto syncDataDto = await _lanbelioApiClient.SyncClient.SyncDataAsync(new SyncRequest
            { LastSync = new DateTimeOffset(lastsync), Pk = _pk, Platform = _platform, Version = _version }, cts);
        var mapper = new Mapper();
        return mapper.SyncDataDtoToSyncData(syncDataDto);
    }

    /// <summary>
    /// Asks the server for the Google Play state of a purchase token and reduces it to expiry,
    /// auto-renew, payment status and acknowledgement.
    /// </summary>
    public async Task<SubscriptionState> CheckSubscriptionAndroid(string purchaseToken,
        CancellationToken cts = new CancellationToken())
    {
        var x = await _lanbelioApiClient.SubscriptionClient.CheckSubscriptionStatusAsync(
            new CheckSubscriptionStatusRequest() { ApiToken = _pk, PurchaseToken = purchaseToken }, cts);

        // Copies the response into the shared DTO so the debug dump and the mappings below work on
        // one type.
        var subscription = new SubscriptionPurchaseDto
        {
            StartTimeMillis = x.StartTimeMillis,
            ExpiryTimeMillis = x.ExpiryTimeMillis,
            AutoRenewing = x.AutoRenewing,
            PriceCurrencyCode = x.PriceCurrencyCode,
            PriceAmountMicros = x.PriceAmountMicros,
            CountryCode = x.CountryCode,
            DeveloperPayload = x.DeveloperPayload,
            PaymentState = x.PaymentState,
            OrderId = x.OrderId,
            PurchaseType = x.PurchaseType,
            AcknowledgementState = x.AcknowledgementState,
            Kind = x.Kind
        };

        AndroidDebugServerSubscriptionDetails(subscription);

        // ExpiryTimeMillis is Unix epoch milliseconds, so 0 gives 1970-01-01 00:00 UTC and
        // 86400000 gives 1970-01-02.
        var dateTimeOffset = DateTimeOffset.FromUnixTimeMilliseconds(subscription.ExpiryTimeMillis);
        var expiryTime = dateTimeOffset.UtcDateTime;
        DD.DL("Subscription Expiry Date: " + expiryTime.ToString());
        // IsAcknowledged is true only when AcknowledgementState is exactly 1; any other value
        // reads as not acknowledged.
        return new SubscriptionState
        {
            AutoRenew = subscription.AutoRenewing,
            ExpiryTime = expiryTime,
            SimplifiedPaymentStatus = AndroidPaymentStateToPaymentStatus(subscription.PaymentState),
            IsAcknowledged = subscription.AcknowledgementState == 1
        };
    }

    /// <summary>
    /// Maps Android payment states 0 to 3 to their statuses; any other number, negatives included,
    /// becomes InvalidSubs.
    /// </summary>
    SimplifiedPaymentStatus AndroidPaymentStateToPaymentStatus(int subscriptionPaymentState)
    {
        return subscriptionPaymentState switch
        {
            0 => SimplifiedPaymentStatus.PaymentPending,
            1 => SimplifiedPaymentStatus.PaymentReceived,
            2 => SimplifiedPaymentStatus.FreeTrial,
            3 => SimplifiedPaymentStatus.PendingDeferredPayment,
            _ => SimplifiedPaymentStatus.InvalidSubs
        };
    }

    /// <summary>
    /// Only status 0 counts as PaymentReceived, and every other Apple status becomes InvalidSubs.
    /// </summary>
    SimplifiedPaymentStatus ApplePaymentStateToPaymentStatus(int subscriptionPaymentState)
    {
        return subscriptionPaymentState switch
        {
            0 => SimplifiedPaymentStatus.PaymentReceived,
            _ => SimplifiedPaymentStatus.InvalidSubs
        };
    }

    /// <summary>
    /// debugs the details of the subscription is on debug builds
    /// </summary>
    void AndroidDebugServerSubscriptionDetails(SubscriptionPurchaseDto subscription)
    {
        DD.T("------------------------------------------------");
        DD.T("Server Subscription Details");
        DD.T("------------------------------------------------");
        DD.T("Expiry: " + subscription.ExpiryTimeMillis.ToString());
        DD.T("StartTimeMillis: " + subscription.StartTimeMillis.ToString());
        DD.T("PriceCurrencyCode: " + subscription.PriceCurrencyCode);
        DD.T("PriceAmountMicros: " + subscription.PriceAmountMicros.ToString());
        DD.T("CountryCode: " + subscription.CountryCode);
        DD.T("OrderId: " + subscription.OrderId);
        DD.T("Kind: " + subscription.Kind);
        DD.T("AutoRenewing: " + subscription.AutoRenewing.ToString());
        DD.T("PaymentState: " + subscription.PaymentState.ToString());
        DD.T("PurchaseType: " + subscription.PurchaseType.ToString());
        DD.T("AcknowledgementState: " + subscription.AcknowledgementState.ToString());
        DD.T("DeveloperPayload: " + subscription.DeveloperPayload);
    }

    /// <summary>
    /// Checks an Apple transaction through the server, with isSandbox passed through to choose the
    /// sandbox environment.
    /// </summary>
    public async Task<SubscriptionState> CheckSubscriptionStatusApple(string transId, bool isSandbox = false,
        CancellationToken cts = default)
    {
        try
        {
            DD.DL("CheckSubscriptionStatusApple");
            DD.DL($"tid: {transId}, sb: {isSandbox}");
            // Start and end log lines are sent to the server, and a failed log call never stops
            // the check because Log catches its own errors.
            await Log("CheckSubscriptionStatusApple", transId, "");
            var x = await _lanbelioApiClient.SubscriptionClient.CheckSubscriptionStatusAppleAsync(
                new CheckSubscriptionStatusAppleRequest
                    { ApiToken = _pk, IsSandbox = isSandbox, TransactionId = transId }, cts);
            var applePaymentStateToPaymentStatus = ApplePaymentStateToPaymentStatus(x.Status);


            var debugApple =
                $"AR: {x.AutoRenewStatus}, ExpiryTime: {x.ExpiresDate.DateTime}, APS: {applePaymentStateToPaymentStatus}";
            DD.DL(debugApple);
            await Log("CheckSubscriptionStatusApple::END", debugApple, "");
            // A null AutoRenewStatus reads as 0 and so gives AutoRenew false; IsAcknowledged is
            // always true for Apple results.
            var subsResult = new SubscriptionState
            {
                AutoRenew = x.AutoRenewStatus.GetValueOrDefault() == 1,
                ExpiryTime = x.ExpiresDate.DateTime,
                IsAcknowledged = true,
                SimplifiedPaymentStatus = applePaymentStateToPaymentStatus,
            };
            return subsResult;
        }
        catch (Exception e)
        {
            // The error is recorded through the error log service before being rethrown, so
            // callers still see the original exception.
            await _errorLogService.LogErrorAsync(e, new List<string>() { "CheckSubscriptionStatusApple" });  
            Console.WriteLine(e);
            throw;
        }
    }

    /// <summary>
    /// Stores the server's lockdown days in AppInfo.Current.LockdownSports and returns that shared
    /// object.
    /// </summary>
    public async Task<LANBELIO.MAUI.Shared.Models.LockdownInfoDto> RefreshLockdownInfo()
    {
        try
        {
            var lockdownDays = await _lanbelioApiClient.SyncClient.GetLockdownInfoAsync(new PlatformRequest
                { ApiToken = _pk, Platform = _platform });

            // On a null reply the earlier LockdownSports value is kept and returned unchanged.
            if (lockdownDays != null)
            {
                AppInfo.Current.LockdownSports = new LANBELIO.MAUI.Shared.Models.LockdownInfoDto
                {
                    CricketDays = lockdownDays.CricketDays,
                    FootballDays = lockdownDays.FootballDays,
                    RugbyLeagueDays = lockdownDays.RugbyLeagueDays,
                    RugbyUnionDays = lockdownDays.RugbyUnionDays,
                    ExtraDays = lockdownDays.ExtraDays,
                };
            }
            // These lines read LockdownSports even after a null reply; if it was never set, the
            // exception lands in the catch and the method returns null.
            DD.DL("Lockdown 1: " + AppInfo.Current.LockdownSports.FootballDays.ToString());
            DD.DL("Lockdown 2: " + AppInfo.Current.LockdownSports.RugbyUnionDays.ToString());
            DD.DL("Lockdown 3: " + AppInfo.Current.LockdownSports.RugbyLeagueDays.ToString());
            DD.DL("Lockdown 4: " + AppInfo.Current.LockdownSports.CricketDays.ToString());
            DD.DL("Lockdown Ex: " + AppInfo.Current.LockdownSports.ExtraDays.ToString());
            return AppInfo.Current.LockdownSports;
        }
        catch (Exception e)
        {
            // Any failure, network or otherwise, is reported to the caller only as a null result.
            return null;
        }
    }

    /// <summary>
    /// currentversion is only written to the trace; the server's VersionInfo is returned without
    /// any comparison.
    /// </summary>
    public async Task<VersionInfo> CheckVersion(float currentversion)
    {
#pragma warning disable CS8602
        var r = await _lanbelioApiClient.SyncClient.GetVersionInfoAsync(new VersionInfoRequest
            { Pk = _pk, Platform = _platform });
#pragma warning restore CS8602
        VersionInfo v = new VersionInfo()
        {
            VersionNo = r.VersionNo,
            UpgradeRequired = r.UpgradeRequired,
            DateReleased = r.DateReleased
        };
        DD.T($"Checked current version {currentversion} versus latest version {v.VersionNo}");
        return v;
    }

    /// <summary>
    /// Has no exception handling, so network and cancellation errors reach the caller.
    /// </summary>
    public async Task<LANBELIO.MAUI.Shared.Models.AdSettingsDto> RefreshAdSettings(CancellationToken cts)
    {
        var res = await _lanbelioApiClient.SyncClient.GetAdSettingsAsync(new PlatformRequest
            { ApiToken = _pk, Platform = _platform }, cts);

        var adSettings = new LANBELIO.MAUI.Shared.Models.AdSettingsDto()
        {
            AdsSystemOn = res.AdsSystemOn,
            TimeSecondsPerRewardAd = res.TimeSecondsPerRewardAd,
            AdUnitRewarded = res.AdUnitRewarded
        };
        return adSettings;
    }

    /// <summary>
    /// Sends up to three message strings; exceptions are caught and traced, so callers can await it
    /// without a try block.
    /// </summary>
    public async Task Log(string m1 = "", string m2 = "", string m3 = "")
    {
        try
        {
            DD.T($"Server Logging :{m1}, {m2}, {m3}");
            await _lanbelioApiClient.LogClient.Log3Async(
                new LogRequestDto { ApiToken = _pk, Message1 = m1, Message2 = m2, Message3 = m3 });
        }
        catch (Exception e)
        {
            DD.T("Log Request Failed");
        }
    }
}

/// <summary>
/// App-side copy of the server's version reply, carrying the latest version number, its release
/// date and whether an upgrade is required.
/// </summary>
public class VersionInfo
{
    public DateTimeOffset DateReleased { get; set; }
    public string VersionNo { get; set; }
    public bool UpgradeRequired { get; set; }
}

public class AppleReceiptVerifyResult
{
}
