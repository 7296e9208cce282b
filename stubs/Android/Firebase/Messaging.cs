// Stands in for Firebase Cloud Messaging (Firebase.Messaging of the Xamarin Firebase bindings), a
// push service that is not rebuilt: at the app's first start in a phone folder it makes a new
// random registration token, keeps it in the app's files folder (a restart finds the same one) and
// hands it to the service that the app declares for com.google.firebase.MESSAGING_EVENT; a push
// message that the phone receives (ReceiveMessage) goes to that same service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace Firebase.Messaging
{
    /// <summary>
    /// The app's receiver of push tokens and messages. Each event goes to a new instance of the
    /// declared service, on the UI thread.
    /// </summary>
    public abstract class FirebaseMessagingService : Context
    {
        private const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";

        /// <summary>
        /// The phone's registration token for the app (stand-in); null before the app's first start.
        /// </summary>
        public static string Token
        {
            get { return File.Exists(TokenFile) ? File.ReadAllText(TokenFile) : null; }
        }

        private static string TokenFile => Path.Combine(Application.Context.FilesDir.AbsolutePath, "firebase-messaging.token");

        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        /// <summary>
        /// The phone receives a push message for the app (stand-in); returns once the app's
        /// service has handled it. Call it from another thread than the UI thread.
        /// </summary>
        public static void ReceiveMessage(RemoteMessage message)
        {
            Deliver(service => service.OnMessageReceived(message)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The app's process starts: with no token kept yet, a new one is made and handed on.
        /// </summary>
        internal static void Start()
        {
            if (Token != null) return;
            var token = Guid.NewGuid().ToString("N");
            File.WriteAllText(TokenFile, token);
            Deliver(service => service.OnNewToken(token));
        }

        private static Task Deliver(Action<FirebaseMessagingService> handle)
        {
            var services = AppManifest.ComponentTypes(typeof(FirebaseMessagingService))
                .Where(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(MessagingEvent)));
            return UiThread.InvokeAsync(() =>
            {
                foreach (var type in services)
                {
                    handle((FirebaseMessagingService)Activator.CreateInstance(type));
                }
            });
        }
    }

    /// <summary>
    /// A push message: its data, and the notification it carries.
    /// </summary>
    public class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification notification;

        /// <summary>
        /// A message as the server's push carries it (stand-in).
        /// </summary>
        public RemoteMessage(IDictionary<string, string> data, string title, string body)
        {
            this.Data = data;
            this.notification = new Notification(title, body);
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification()
        {
            return notification;
        }

        /// <summary>
        /// The title and body shown to the driver.
        /// </summary>
        public class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                this.Title = title;
                this.Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }
    }
}
