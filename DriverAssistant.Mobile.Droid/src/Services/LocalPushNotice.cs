/*
 * Posts a high-importance Android notification whose tap opens MainActivity with the notification
 * type as an int extra; the type doubles as the PendingIntent request code and as the notification
 * id.
 */
using Android.App;
using Android.Content;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Interfaces;

namespace DriverAssistant.Mobile.Droid.Services
{
    /// <summary>
    /// A notification that opens MainActivity with its type; one notification per type, so a new
    /// one replaces the last of the same type.
    /// </summary>
    public class LocalPushNotice : ILocalPushNotice
    {
        private const string ChannelId = "driverassistant";

        public void PushNotice(RemoteNotificationType localNotificationType, string title, string messageBody)
        {
            var context = Application.Context;
            var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            // Re-creating an existing channel changes nothing, so doing it on every call is
            // harmless and guarantees the channel exists before the first post.
            manager.CreateNotificationChannel(new NotificationChannel(ChannelId, "Driver Assistant", NotificationImportance.High));

            var intent = new Intent(context, typeof(MainActivity));
            intent.PutExtra(MainActivity.NotificationTypeExtra, (int)localNotificationType);
            // PendingIntents that differ only in their extras are otherwise shared, so the
            // per-type request code keeps each type's extra apart, and UpdateCurrent refreshes it.
            var pendingIntent = PendingIntent.GetActivity(context, (int)localNotificationType, intent,
                PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            var notification = new Notification.Builder(context, ChannelId)
                .SetContentTitle(title)
                .SetContentText(messageBody)
                .SetSmallIcon(Android.Resource.Drawable.IcDialogInfo)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .Build();
            manager.Notify((int)localNotificationType, notification);
        }
    }
}
