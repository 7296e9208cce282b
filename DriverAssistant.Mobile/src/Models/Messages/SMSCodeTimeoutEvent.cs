namespace DriverAssistant.Mobile.Models.Messages
{
    /// <summary>
    /// MessagingCenter message sent when the SMS retriever stopped waiting without a code.
    /// </summary>
    public class SMSCodeTimeoutEvent
    {
        public const string name = "smscodetimeout";
    }
}
