/*
 * Contract for showing a local notice with a type, title and body.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using DriverAssistant.Contracts.Shared;

    public interface ILocalPushNotice
    {
        void PushNotice(RemoteNotificationType localNotificationType, string title, string messageBody);
    }
}
