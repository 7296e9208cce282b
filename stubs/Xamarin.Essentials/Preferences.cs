// Stand-in for Xamarin.Essentials.Preferences (not usable here): string values kept in a small file
// in the app's folder (Environment.SpecialFolder.Personal), one escaped key and value a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's key/value preferences, kept across runs in the app's folder.
    /// </summary>
    public static class Preferences
    {
        private static readonly object fileLock = new object();

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "xamarin.essentials.preferences");

        public static string Get(string key, string defaultValue)
        {
            lock (fileLock)
            {
                return Read().TryGetValue(key, out string value) ? value : defaultValue;
            }
        }

        public static void Set(string key, string value)
        {
            lock (fileLock)
            {
                var values = Read();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }
                File.WriteAllLines(FilePath, values.Select(v => Uri.EscapeDataString(v.Key) + "=" + Uri.EscapeDataString(v.Value)));
            }
        }

        private static Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        values[Uri.UnescapeDataString(line.Substring(0, split))] = Uri.UnescapeDataString(line.Substring(split + 1));
                    }
                }
            }
            return values;
        }
    }
}
