using Android.App;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Interfaces;
using Firebase.Messaging;

namespace DriverAssistant.Mobile.Droid.BackgroundServices
{
    /// <summary>
    /// Firebase Cloud Messaging's callbacks. A new push token is stored, and RootPage registers it
    /// with the server when it appears. A push message becomes a local notification whose type
    /// (the NotificationType data value, as MainActivity's extra) picks the page its tap opens.
    /// </summary>
    [Service(Name = "net.brivovik.mobile.DriverAssistant.Mobile.Droid.BackgroundServices.FirebaseNotificationService", Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseNotificationService : FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            Helpers.DIContainer.Container.Resolve<IPushToken>().Token = token;
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            var notification = message.GetNotification();
            var type = (RemoteNotificationType)int.Parse(message.Data[MainActivity.NotificationTypeExtra]);
            Helpers.DIContainer.Container.Resolve<ILocalPushNotice>().PushNotice(type, notification?.Title, notification?.Body);
        }
    }
}
