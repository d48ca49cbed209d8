namespace LANBELIO2023.Shared.LANBELIOStatsApiClient
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class PlayerElm 
    {
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Id { get; set; }
    
        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
    
        [Newtonsoft.Json.JsonProperty("number", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Number { get; set; }
    
        [Newtonsoft.Json.JsonProperty("age", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Age { get; set; }
    
        [Newtonsoft.Json.JsonProperty("position", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Position { get; set; }
    
        [Newtonsoft.Json.JsonProperty("injured", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Injured { get; set; }
    
        [Newtonsoft.Json.JsonProperty("minutes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Minutes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("appearences", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Appearences { get; set; }
    
        [Newtonsoft.Json.JsonProperty("lineups", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Lineups { get; set; }
    
        [Newtonsoft.Json.JsonProperty("substitute_In", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Substitute_In { get; set; }
    
        [Newtonsoft.Json.JsonProperty("substitute_Out", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Substitute_Out { get; set; }
    
        [Newtonsoft.Json.JsonProperty("substitutes_On_Bench", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Substitutes_On_Bench { get; set; }
    
        [Newtonsoft.Json.JsonProperty("goals", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Goals { get; set; }
    
        [Newtonsoft.Json.JsonProperty("assists", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Assists { get; set; }
    
        [Newtonsoft.Json.JsonProperty("yellowcards", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Yellowcards { get; set; }
    
        [Newtonsoft.Json.JsonProperty("yellowred", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Yellowred { get; set; }
    
        [Newtonsoft.Json.JsonProperty("redcards", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Redcards { get; set; }
    
        [Newtonsoft.Json.JsonProperty("isCaptain", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string IsCaptain { get; set; }
    
        [Newtonsoft.Json.JsonProperty("shotsTotal", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ShotsTotal { get; set; }
    
        [Newtonsoft.Json.JsonProperty("shotsOn", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ShotsOn { get; set; }
    
        [Newtonsoft.Json.JsonProperty("goalsConceded", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GoalsConceded { get; set; }
    
        [Newtonsoft.Json.JsonProperty("fouldDrawn", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FouldDrawn { get; set; }
    
        [Newtonsoft.Json.JsonProperty("foulsCommitted", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FoulsCommitted { get; set; }
    
        [Newtonsoft.Json.JsonProperty("tackles", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tackles { get; set; }
    
        [Newtonsoft.Json.JsonProperty("blocks", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Blocks { get; set; }
    
        [Newtonsoft.Json.JsonProperty("crossesTotal", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CrossesTotal { get; set; }
    
        [Newtonsoft.Json.JsonProperty("crossesAccurate", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CrossesAccurate { get; set; }
    
        [Newtonsoft.Json.JsonProperty("interceptions", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Interceptions { get; set; }
    
        [Newtonsoft.Json.JsonProperty("clearances", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Clearances { get; set; }
    
        [Newtonsoft.Json.JsonProperty("dispossesed", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Dispossesed { get; set; }
    
        [Newtonsoft.Json.JsonProperty("saves", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Saves { get; set; }
    
        [Newtonsoft.Json.JsonProperty("insideBoxSaves", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InsideBoxSaves { get; set; }
    
        [Newtonsoft.Json.JsonProperty("duelsTotal", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DuelsTotal { get; set; }
    
        [Newtonsoft.Json.JsonProperty("duelsWon", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DuelsWon { get; set; }
    
        [Newtonsoft.Json.JsonProperty("dribbleAttempts", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DribbleAttempts { get; set; }
    
        [Newtonsoft.Json.JsonProperty("dribbleSucc", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DribbleSucc { get; set; }
    
        [Newtonsoft.Json.JsonProperty("penComm", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PenComm { get; set; }
    
        [Newtonsoft.Json.JsonProperty("penWon", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PenWon { get; set; }
    
        [Newtonsoft.Json.JsonProperty("penScored", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PenScored { get; set; }
    
        [Newtonsoft.Json.JsonProperty("penMissed", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PenMissed { get; set; }
    
        [Newtonsoft.Json.JsonProperty("penSaved", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PenSaved { get; set; }
    
        [Newtonsoft.Json.JsonProperty("passes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Passes { get; set; }
    
        [Newtonsoft.Json.JsonProperty("pAccuracy", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PAccuracy { get; set; }
    
        [Newtonsoft.Json.JsonProperty("keyPasses", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string KeyPasses { get; set; }
    
        [Newtonsoft.Json.JsonProperty("woordworks", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Woordworks { get; set; }
    
        [Newtonsoft.Json.JsonProperty("rating", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Rating { get; set; }

    }

}
