namespace DriverAssistant.Mobile.Models.Messages
{
    using DriverAssistant.Mobile.Helpers;

    /// <summary>
    /// MessagingCenter message sent when no API token is stored or the server rejected it; the driver is signed out.
    /// </summary>
    public class AuthenticateFailureEvent
    {
        public const string name = MessageKeys.AccessDenied;
    }
}
