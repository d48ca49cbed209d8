namespace LANBELIO.MAUI.CoreApiClient
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class SyncClient : ClientBase
    {
        public SyncClient(System.Net.Http.HttpClient httpClient) : base(httpClient)
        {
        }

        public System.Threading.Tasks.Task<SyncDataDto> SyncDataAsync(SyncRequest body, System.Threading.CancellationToken cancellationToken = default)
        {
            return PostAsync<SyncDataDto>("api/Sync/SyncData", body, cancellationToken);
        }

        public System.Threading.Tasks.Task<LockdownInfoResponse> GetLockdownInfoAsync(PlatformRequest body, System.Threading.CancellationToken cancellationToken = default)
        {
            return PostAsync<LockdownInfoResponse>("api/Sync/LockdownInfo", body, cancellationToken);
        }

        public System.Threading.Tasks.Task<VersionInfoResponse> GetVersionInfoAsync(VersionInfoRequest body, System.Threading.CancellationToken cancellationToken = default)
        {
            return PostAsync<VersionInfoResponse>("api/Sync/VersionInfo", body, cancellationToken);
        }

        public System.Threading.Tasks.Task<AdSettingsResponse> GetAdSettingsAsync(PlatformRequest body, System.Threading.CancellationToken cancellationToken = default)
        {
            return PostAsync<AdSettingsResponse>("api/Sync/AdSettings", body, cancellationToken);
        }
    }

}
