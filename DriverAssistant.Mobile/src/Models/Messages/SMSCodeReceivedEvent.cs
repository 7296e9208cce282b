namespace DriverAssistant.Mobile.Models.Messages
{
    /// <summary>
    /// MessagingCenter message carrying the one-time code read from the login SMS.
    /// </summary>
    public class SMSCodeReceivedEvent
    {
        public const string name = "smscodereceived";

        /// <summary>
        /// Digits of the code; empty when the SMS held none.
        /// </summary>
        public string Code { get; set; }
    }
}
