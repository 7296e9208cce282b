// Stands in for Android.App.Application and Android.App.Activity of Mono.Android: the app's
// process-wide context and its activities, created and driven through their lifecycle on the UI
// thread as Android does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    /// <summary>
    /// The app's process; Context is there whether or not an activity runs.
    /// </summary>
    public class Application : Context
    {
        private static readonly Application application = new Application();

        public static Context Context => application;
    }

    /// <summary>
    /// A screen of the app. Started through Context.StartActivity: a new instance gets
    /// OnCreate and OnStart; a single-top activity already on top gets OnNewIntent.
    /// </summary>
    public class Activity : Context
    {
        private static readonly List<Activity> running = new List<Activity>();

        public Intent Intent { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        /// <summary>
        /// Runs on the UI thread.
        /// </summary>
        internal static void Launch(Intent intent)
        {
            if (running.Count == 0)
            {
                // The app's process starts with its first activity, and Firebase with the process.
                Firebase.Messaging.FirebaseMessagingService.Start();
            }

            var type = intent.Component.Class.Type;
            var top = running.LastOrDefault();
            if (top != null && top.GetType() == type && type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop)
            {
                top.OnNewIntent(intent);
                return;
            }

            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            running.Add(activity);
            activity.OnCreate(null);
            activity.OnStart();
        }
    }
}

namespace Android
{
    /// <summary>
    /// The system's own resources.
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// The system drawables.
        /// </summary>
        public static class Drawable
        {
            public const int IcDialogInfo = 17301659;
        }
    }
}
