using DriverAssistant.Contracts.Shared;
using Newtonsoft.Json;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Extension methods for objects to convert to Json
    /// </summary>
    public static class JsonExtension
    {
        /// <summary>
        /// Uses Newtonsoft default settings. A null receiver is allowed and yields the text null.
        /// </summary>
        public static string ToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
