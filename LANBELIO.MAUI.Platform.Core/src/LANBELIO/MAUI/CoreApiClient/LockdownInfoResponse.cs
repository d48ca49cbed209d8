namespace LANBELIO.MAUI.CoreApiClient
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class LockdownInfoResponse 
    {
        [Newtonsoft.Json.JsonProperty("footballDays", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int FootballDays { get; set; }
    
        [Newtonsoft.Json.JsonProperty("rugbyUnionDays", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int RugbyUnionDays { get; set; }
    
        [Newtonsoft.Json.JsonProperty("rugbyLeagueDays", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int RugbyLeagueDays { get; set; }
    
        [Newtonsoft.Json.JsonProperty("cricketDays", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int CricketDays { get; set; }
    
        [Newtonsoft.Json.JsonProperty("extraDays", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ExtraDays { get; set; }

    }

}
