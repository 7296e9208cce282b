// Stands in for Android.Content.Intent and Android.Content.ComponentName of Mono.Android.
using System;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Names an app component (activity, service, receiver) by its class.
    /// </summary>
    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context pkg, Java.Lang.Class cls)
        {
            this.Class = cls;
        }

        /// <summary>
        /// The C# type behind the component (stand-in).
        /// </summary>
        public Java.Lang.Class Class { get; }
    }

    /// <summary>
    /// A message to start an activity or to broadcast: an action or a component, plus extras.
    /// </summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";

        private Bundle extras;

        public Intent(string action)
        {
            this.Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            this.Component = new ComponentName(packageContext, Java.Lang.Class.FromType(type));
        }

        public string Action { get; set; }

        public ComponentName Component { get; set; }

        /// <summary>
        /// Null while the intent has no extras, as on Android.
        /// </summary>
        public Bundle Extras => extras;

        public Intent PutExtra(string name, int value)
        {
            (extras ??= new Bundle()).PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            (extras ??= new Bundle()).PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            (extras ??= new Bundle()).PutParcelable(name, value);
            return this;
        }

        public bool HasExtra(string name)
        {
            return extras != null && extras.ContainsKey(name);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras?.Get(name) is Java.Lang.Integer value ? value.IntValue : defaultValue;
        }
    }
}
