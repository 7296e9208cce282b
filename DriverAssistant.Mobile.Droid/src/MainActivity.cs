using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DriverAssistant.Mobile.Droid
{
    /// <summary>
    /// The launcher activity. A notification's type arrives as an intent extra: at start it picks
    /// the app's first page, and a tap while the activity runs (single top) comes to OnNewIntent.
    /// </summary>
    [Activity(Name = "net.brivovik.mobile.DriverAssistant.Mobile.Droid.MainActivity", Label = "Driver Assistant",
        MainLauncher = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Intent extra holding the RemoteNotificationType number.
        /// </summary>
        public const string NotificationTypeExtra = "NotificationType";

        private App app;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            app = new App(DIContainer.Container, NotificationType(Intent));
            LoadApplication(app);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            var type = NotificationType(intent);
            if (type.HasValue)
            {
                app.OnNotification(type.Value);
            }
        }

        private static RemoteNotificationType? NotificationType(Intent intent)
        {
            if (intent == null || !intent.HasExtra(NotificationTypeExtra))
            {
                return null;
            }
            return (RemoteNotificationType)intent.GetIntExtra(NotificationTypeExtra, 0);
        }
    }
}
