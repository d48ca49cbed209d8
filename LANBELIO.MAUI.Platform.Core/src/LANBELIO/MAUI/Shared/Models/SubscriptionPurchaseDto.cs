namespace LANBELIO.MAUI.Shared.Models;

/// <summary>
/// Google Play subscription purchase as reported by the server; times are Unix epoch milliseconds.
/// </summary>
public class SubscriptionPurchaseDto
{
    public long StartTimeMillis { get; set; }
    public long ExpiryTimeMillis { get; set; }
    public bool AutoRenewing { get; set; }
    public string PriceCurrencyCode { get; set; }
    public long PriceAmountMicros { get; set; }
    public string CountryCode { get; set; }
    public string DeveloperPayload { get; set; }
    public int PaymentState { get; set; }
    public string OrderId { get; set; }
    public int PurchaseType { get; set; }
    public int AcknowledgementState { get; set; }
    public string Kind { get; set; }
}
