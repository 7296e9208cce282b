namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// Result of a server ping: its outcome and the version text the server returned.
    /// </summary>
    public class PingResponse
    {
        public PingResponses responseStatus { get; set; }

        public string versionInfo { get; set; }
    }
}
