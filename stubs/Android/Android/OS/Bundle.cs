// Stands in for Android.OS.Bundle and Android.OS.IParcelable of Mono.Android: the keyed values
// that travel with an Intent.
using System.Collections.Generic;

namespace Android.OS
{
    /// <summary>
    /// An object that Android can put into a Bundle.
    /// </summary>
    public interface IParcelable
    {
    }

    /// <summary>
    /// Keyed values; Get returns the Java object stored under the key, or null.
    /// </summary>
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, Java.Lang.Object> values = new Dictionary<string, Java.Lang.Object>();

        public Java.Lang.Object Get(string key)
        {
            return values.TryGetValue(key, out var value) ? value : null;
        }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public void PutString(string key, string value)
        {
            values[key] = new Java.Lang.String(value);
        }

        public void PutInt(string key, int value)
        {
            values[key] = new Java.Lang.Integer(value);
        }

        public void PutParcelable(string key, IParcelable value)
        {
            values[key] = (Java.Lang.Object)value;
        }
    }
}
