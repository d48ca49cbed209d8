namespace LANBELIO.MAUI.CoreApiClient
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class SubscriptionClient : ClientBase
    {
        public SubscriptionClient(System.Net.Http.HttpClient httpClient) : base(httpClient)
        {
        }

        public System.Threading.Tasks.Task<SubscriptionStatusResponse> CheckSubscriptionStatusAsync(CheckSubscriptionStatusRequest body, System.Threading.CancellationToken cancellationToken = default)
        {
            return PostAsync<SubscriptionStatusResponse>("api/Subscription/CheckStatus", body, cancellationToken);
        }

        public System.Threading.Tasks.Task<SubscriptionStatusAppleResponse> CheckSubscriptionStatusAppleAsync(CheckSubscriptionStatusAppleRequest body, System.Threading.CancellationToken cancellationToken = default)
        {
            return PostAsync<SubscriptionStatusAppleResponse>("api/Subscription/CheckStatusApple", body, cancellationToken);
        }
    }

}
