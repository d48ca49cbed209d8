namespace LANBELIO.MAUI.CoreApiClient
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class LogClient : ClientBase
    {
        public LogClient(System.Net.Http.HttpClient httpClient) : base(httpClient)
        {
        }

        public System.Threading.Tasks.Task Log3Async(LogRequestDto body, System.Threading.CancellationToken cancellationToken = default)
        {
            return PostAsync<object>("api/Log/Log3", body, cancellationToken);
        }
    }

}
