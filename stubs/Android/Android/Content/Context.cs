// Stands in for Android.Content.Context and Android.Content.BroadcastReceiver of Mono.Android:
// the app's files folder, its system services, broadcasts delivered to the receivers the app
// declares with [BroadcastReceiver]/[IntentFilter], and activities started from an intent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.App.Job;
using Android.Content.PM;
using Xamarin.Forms.Platform.Android;

namespace Android.Content
{
    /// <summary>
    /// The app's view of the phone. Every context of the process shares one app: its manifest,
    /// files folder and system services.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string JobSchedulerService = "jobscheduler";
        public const string NotificationService = "notification";

        private static readonly JobScheduler jobScheduler = new JobScheduler();
        private static readonly NotificationManager notificationManager = new NotificationManager();

        static Context()
        {
            FilesFolder();
        }

        public string PackageName => AppManifest.PackageName;

        public PackageManager PackageManager => PackageManager.Instance;

        /// <summary>
        /// The app's private files folder: .NET's personal folder (under HOME, which the phone and
        /// tests point elsewhere). It is made when the app's process first uses a context, as an
        /// installed app always has it.
        /// </summary>
        public Java.IO.File FilesDir => FilesFolder();

        private static Java.IO.File FilesFolder()
        {
            return new Java.IO.File(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create));
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case JobSchedulerService:
                    return jobScheduler;
                case NotificationService:
                    return notificationManager;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each receiver whose intent filter names the action gets the intent on the UI thread, in a
        /// new instance, as Android does for receivers declared in the manifest.
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
            foreach (var type in AppManifest.ComponentTypes(typeof(BroadcastReceiver)))
            {
                var receiver = type.GetCustomAttribute<BroadcastReceiverAttribute>();
                var filters = type.GetCustomAttributes<IntentFilterAttribute>();
                if (receiver != null && receiver.Enabled && filters.Any(f => f.Actions.Contains(intent.Action)))
                {
                    UiThread.Post(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Application.Context, intent));
                }
            }
        }

        /// <summary>
        /// Starts the activity the intent names, on the UI thread.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            UiThread.Post(() => Activity.Launch(intent));
        }
    }

    /// <summary>
    /// Receives broadcast intents whose action its [IntentFilter] names.
    /// </summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>
    /// What the app's AndroidManifest.xml (copied beside the app) declares, and the component
    /// classes found in the loaded assemblies.
    /// </summary>
    internal static class AppManifest
    {
        private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        private static readonly Lazy<XDocument> document = new Lazy<XDocument>(() =>
            XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")));

        public static string PackageName => (string)document.Value.Root.Attribute("package");

        public static IEnumerable<string> Permissions =>
            document.Value.Root.Elements("uses-permission").Select(e => (string)e.Attribute(android + "name"));

        public static IEnumerable<Type> ComponentTypes(Type baseType)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == typeof(Context).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && baseType.IsAssignableFrom(t));
        }
    }
}
