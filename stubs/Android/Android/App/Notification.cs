// Stands in for Android.App notifications of Mono.Android (Notification and its Builder,
// NotificationChannel, NotificationManager, PendingIntent): the phone keeps posted notifications
// in a list and prints them; tapping one (Tap) sends its content intent, which starts the
// activity with the notification's extras.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public enum NotificationImportance
    {
        High = 4
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 67108864,
        UpdateCurrent = 134217728
    }

    /// <summary>
    /// An intent that the phone sends later on the app's behalf.
    /// </summary>
    public class PendingIntent : Java.Lang.Object
    {
        private readonly Context context;
        private readonly Intent intent;

        private PendingIntent(Context context, Intent intent)
        {
            this.context = context;
            this.intent = intent;
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, intent);
        }

        public void Send()
        {
            context.StartActivity(intent);
        }
    }

    /// <summary>
    /// A notification channel; notifications posted to a channel the app never created are dropped.
    /// </summary>
    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            this.Id = id;
            this.Name = name;
            this.Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
    }

    /// <summary>
    /// A built notification.
    /// </summary>
    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; private set; }
        public string Title { get; private set; }
        public string Text { get; private set; }
        public int SmallIcon { get; private set; }
        public bool AutoCancel { get; private set; }
        public PendingIntent ContentIntent { get; private set; }

        /// <summary>
        /// Builds a notification for a channel.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.SmallIcon = icon;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Notification Build()
            {
                return notification;
            }
        }
    }

    /// <summary>
    /// The phone's notification shade. Notify with an id already shown replaces that notification.
    /// </summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly object sync = new object();
        private readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        private readonly Dictionary<int, Notification> active = new Dictionary<int, Notification>();

        /// <summary>
        /// The notifications in the shade, by id (stand-in: what the phone shows).
        /// </summary>
        public IReadOnlyDictionary<int, Notification> ActiveNotifications
        {
            get { lock (sync) return new Dictionary<int, Notification>(active); }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (sync) channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification)
        {
            lock (sync)
            {
                if (!channels.ContainsKey(notification.ChannelId))
                {
                    Console.WriteLine($"[notification] dropped: no channel {notification.ChannelId}");
                    return;
                }
                active[id] = notification;
            }
            Console.WriteLine($"[notification {id}] {notification.Title}: {notification.Text}");
        }

        public void Cancel(int id)
        {
            lock (sync) active.Remove(id);
        }

        /// <summary>
        /// The driver taps the notification (stand-in): its content intent is sent and, when it
        /// auto-cancels, it leaves the shade. False when no such notification is shown.
        /// </summary>
        public bool Tap(int id)
        {
            Notification notification;
            lock (sync)
            {
                if (!active.TryGetValue(id, out notification)) return false;
                if (notification.AutoCancel) active.Remove(id);
            }
            notification.ContentIntent?.Send();
            return true;
        }
    }
}
