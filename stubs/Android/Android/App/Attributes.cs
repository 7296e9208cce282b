// Stands in for the manifest attributes of Mono.Android (ActivityAttribute, ServiceAttribute,
// IntentFilterAttribute in Android.App; BroadcastReceiverAttribute in Android.Content): the
// phone stand-in reads them to find the launcher activity and the broadcast receivers.
using System;
using Android.Content.PM;

namespace Android.App
{
    /// <summary>
    /// Declares an activity; MainLauncher marks the one the launcher starts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Label { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Declares a service.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    /// <summary>
    /// The actions a component receives.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            this.Actions = actions;
        }

        public string[] Actions { get; }
    }
}

namespace Android.Content
{
    /// <summary>
    /// Declares a broadcast receiver; only enabled ones receive.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }
}
