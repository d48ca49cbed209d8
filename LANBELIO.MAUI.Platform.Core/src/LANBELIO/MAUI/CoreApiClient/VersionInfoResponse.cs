namespace LANBELIO.MAUI.CoreApiClient
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class VersionInfoResponse 
    {
        [Newtonsoft.Json.JsonProperty("versionNo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string VersionNo { get; set; }
    
        [Newtonsoft.Json.JsonProperty("upgradeRequired", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool UpgradeRequired { get; set; }
    
        [Newtonsoft.Json.JsonProperty("dateReleased", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset DateReleased { get; set; }

    }

}
