namespace DriverAssistant.Mobile.Models.Messages
{
    using DriverAssistant.Mobile.Helpers;

    /// <summary>
    /// MessagingCenter message sent when the server accepted the stored API token.
    /// </summary>
    public class AuthenticateSuccessEvent
    {
        public const string name = MessageKeys.AuthenticationComplete;
    }
}
