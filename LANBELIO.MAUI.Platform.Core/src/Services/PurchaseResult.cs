/*
 * Wraps one in-app billing purchase, which callers set and read.
 */
using Plugin.InAppBilling;

namespace LANBELIO.MAUI.Platform.Core.Services;

public class PurchaseResult
{
    public InAppBillingPurchase Purchase { get; set; }
}
