/*
 * Server's view of a subscription: payment status, expiry time, auto-renewal and acknowledgment
 * flag.
 */
using System;

namespace LANBELIO.MAUI.Platform.Core.Services
{
    public class SubscriptionState
    {
        public SimplifiedPaymentStatus SimplifiedPaymentStatus { get; init; }
        public DateTime ExpiryTime { get; init; }
        public bool AutoRenew { get; init; }

        public bool IsAcknowledged { get; set; }
    }
}
