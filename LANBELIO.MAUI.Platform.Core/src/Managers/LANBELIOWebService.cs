using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Shared.Models;
using System.Net.Http;
using Newtonsoft.Json;

namespace LANBELIO.MAUI.Platform.Core.Managers
{
    /// <summary>
    /// Holds only a service address; nothing in the app makes requests with it.
    /// </summary>
    public class LANBELIOWebServiceIap
    {
        public string Url { get; set; } 
    }

    public class LANBELIOWebService
    {
        /// <summary>
        /// Unit is not stated; nothing in the app sets or reads this value.
        /// </summary>
        public int Timeout { get; set; }
        public string Url { get; set; }
    }
}
