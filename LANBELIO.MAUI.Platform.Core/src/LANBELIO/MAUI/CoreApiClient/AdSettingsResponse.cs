namespace LANBELIO.MAUI.CoreApiClient
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class AdSettingsResponse 
    {
        [Newtonsoft.Json.JsonProperty("adsSystemOn", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool AdsSystemOn { get; set; }
    
        [Newtonsoft.Json.JsonProperty("timeSecondsPerRewardAd", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TimeSecondsPerRewardAd { get; set; }
    
        [Newtonsoft.Json.JsonProperty("adUnitRewarded", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AdUnitRewarded { get; set; }

    }

}
