/*
 * Declares an in-app subscription contract over Plugin.InAppBilling types: purchasing, listing
 * products, reading the device purchase, checking its state on a server, managing and
 * acknowledging.
 */
using Plugin.InAppBilling;

namespace LANBELIO.MAUI.Platform.Core.Services;

public interface ISubscriptionService {
    /// <summary>
    /// Acknowledgement is requested by default because autoAck is true.
    /// </summary>
    Task<PurchaseResult> PurchaseSubscription(bool autoAck = true);
    Task<IEnumerable<InAppBillingProduct>> GetAvailableSubscriptions();
    Task<InAppBillingPurchase> GetCurrentSubscriptionDevice();
    Task<SubscriptionState> CheckSubscriptionStatusServer(InAppBillingPurchase purchase, CancellationToken cts = default);
    Task ManageSubscription(string sku);
    Task EnsureAcknowledgedIfRequired();
    Task<bool> CheckSubsStillValidPeriodically();
}

public enum SimplifiedPaymentStatus {
    PaymentPending,
    PaymentReceived,
    FreeTrial,
    PendingDeferredPayment,
    InvalidSubs,
    Unknown
}
