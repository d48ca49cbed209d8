using LANBELIO.MAUI.Platform.Core.Managers;
using LANBELIO.MAUI.Shared.Models;
using System.Net.Http;
using Newtonsoft.Json;

namespace LANBELIO.MAUI.Platform.Core.Managers
{
    /// <summary>
    /// Holds only a service address; the shown code makes no requests.
    /// </summary>
    public class LANBELIOWebServiceIap
    {
        public string Url { get; set; } 
    }

    public class LANBELIOWebService
    {
        /// <summary>
        /// Unit is not stated; the shown code neither sets nor reads this value.
        /// </summary>
        public int Timeout { get; set; }
        public string Url { get; set; }
    }
}
