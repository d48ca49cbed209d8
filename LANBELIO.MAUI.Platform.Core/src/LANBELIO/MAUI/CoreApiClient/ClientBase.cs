namespace LANBELIO.MAUI.CoreApiClient
{
    using System = global::System;

    /// <summary>
    /// Shared by the generated clients: POSTs the request as JSON to BaseUrl + route and reads the
    /// JSON answer; a non-success status throws ApiException.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public abstract partial class ClientBase
    {
        private readonly System.Net.Http.HttpClient _httpClient;

        protected ClientBase(System.Net.Http.HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public string BaseUrl { get; set; }

        protected async System.Threading.Tasks.Task<T> PostAsync<T>(string route, object body, System.Threading.CancellationToken cancellationToken)
        {
            var url = (BaseUrl != null ? BaseUrl.TrimEnd('/') : "") + "/" + route;
            using (var content = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json"))
            using (var response = await _httpClient.PostAsync(url, content, cancellationToken).ConfigureAwait(false))
            {
                var responseText = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    throw new ApiException("The HTTP status code of the response was not expected (" + (int)response.StatusCode + ").", (int)response.StatusCode, responseText);
                try
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText);
                }
                catch (Newtonsoft.Json.JsonException exception)
                {
                    throw new ApiException("Could not deserialize the response body string as " + typeof(T).FullName + ".", (int)response.StatusCode, responseText, exception);
                }
            }
        }
    }

}
