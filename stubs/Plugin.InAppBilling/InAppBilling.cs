// Stand-in for the Plugin.InAppBilling package (Google Play / App Store billing).
// There is no store on this machine, so it answers "not paid": no products, no purchases, and a
// purchase never completes. PurchaseAsync throws InAppBillingPurchaseException as if the user
// cancelled the payment sheet (nobody here can pay). Only a test's own call to
// GiveTestPurchase(...) puts a purchase on the "store account"; Reset() clears it.
namespace Plugin.InAppBilling;

public enum ItemType { InAppPurchase, Subscription }

public enum PurchaseState { Unknown, Purchased, Canceled, Refunded, Purchasing, Failed, Restored, Deferred, PaymentPending }

public enum ConsumptionState { NotYetConsumed, Consumed }

public class InAppBillingPurchaseException : Exception
{
    public InAppBillingPurchaseException(string message) : base(message) { }
}

public class InAppBillingPurchase
{
    public string Id { get; set; }
    public string ProductId { get; set; }
    public string PurchaseToken { get; set; }
    public PurchaseState State { get; set; }
    public bool? IsAcknowledged { get; set; }
    public bool AutoRenewing { get; set; }
    public ConsumptionState ConsumptionState { get; set; }
    public DateTime TransactionDateUtc { get; set; }
    public string TransactionIdentifier { get; set; }
    public string OriginalJson { get; set; }
    public string Signature { get; set; }
}

public class InAppBillingProduct
{
    public string Name { get; set; }
    public string ProductId { get; set; }
    public string LocalizedPrice { get; set; }
    public long MicrosPrice { get; set; }
    public string CurrencyCode { get; set; }
}

public static class CrossInAppBilling
{
    public static bool IsSupported => true;
    public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();
}

public class InAppBillingImplementation
{
    private readonly object _gate = new();
    private readonly List<(InAppBillingPurchase Purchase, ItemType Type)> _purchases = new();

    public bool IsConnected { get; private set; }

    public Task<bool> ConnectAsync(bool enablePendingPurchases = true)
    {
        IsConnected = true;
        return Task.FromResult(true);
    }

    public Task DisconnectAsync()
    {
        IsConnected = false;
        return Task.CompletedTask;
    }

    public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
    {
        EnsureConnected();
        // No store listing here, so no product is ever found.
        return Task.FromResult<IEnumerable<InAppBillingProduct>>(Array.Empty<InAppBillingProduct>());
    }

    public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
    {
        EnsureConnected();
        lock (_gate)
            return Task.FromResult<IEnumerable<InAppBillingPurchase>>(
                _purchases.Where(p => p.Type == itemType).Select(p => p.Purchase).ToList());
    }

    /// <summary>
    /// Returns a test-given purchase of <paramref name="productId"/> if there is one; otherwise the
    /// payment does not complete and this throws as a user cancellation.
    /// </summary>
    public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
    {
        EnsureConnected();
        lock (_gate)
        {
            var given = _purchases.FirstOrDefault(p => p.Type == itemType && p.Purchase.ProductId == productId).Purchase;
            if (given != null)
                return Task.FromResult(given);
        }
        throw new InAppBillingPurchaseException($"Purchase of '{productId}' cancelled by the user (no payment can be made on this device).");
    }

    /// <summary>
    /// Acknowledges each token: (token, true) and IsAcknowledged set when the token belongs to a
    /// purchase on the account, (token, false) otherwise.
    /// </summary>
    public Task<IEnumerable<(string Id, bool Success)>> FinalizePurchaseAsync(params string[] transactionIdentifiers)
    {
        EnsureConnected();
        var results = new List<(string Id, bool Success)>();
        lock (_gate)
        {
            foreach (var token in transactionIdentifiers ?? Array.Empty<string>())
            {
                var match = _purchases.FirstOrDefault(p => !string.IsNullOrEmpty(token) && p.Purchase.PurchaseToken == token).Purchase;
                if (match != null)
                    match.IsAcknowledged = true;
                results.Add((token, match != null));
            }
        }
        return Task.FromResult<IEnumerable<(string Id, bool Success)>>(results);
    }

    /// <summary>Test hook: puts <paramref name="purchase"/> on the store account.</summary>
    public void GiveTestPurchase(InAppBillingPurchase purchase, ItemType itemType = ItemType.Subscription)
    {
        ArgumentNullException.ThrowIfNull(purchase);
        lock (_gate)
            _purchases.Add((purchase, itemType));
    }

    /// <summary>Test hook: forgets every given purchase and drops the connection.</summary>
    public void Reset()
    {
        lock (_gate)
            _purchases.Clear();
        IsConnected = false;
    }

    private void EnsureConnected()
    {
        if (!IsConnected)
            throw new InAppBillingPurchaseException("Billing client is not connected; call ConnectAsync first.");
    }
}
