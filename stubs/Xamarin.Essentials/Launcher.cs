// Stand-in for Xamarin.Essentials.Launcher, PhoneDialer, Map, MapLaunchOptions and NavigationMode
// (not usable here): what the phone would open is reported through DeviceState.Output.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Opens a link in the phone's browser (reported as "open &lt;uri&gt;").
    /// </summary>
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            DeviceState.Output("open " + uri.AbsoluteUri);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Hands a number to the phone's dialer (reported as "dial &lt;number&gt;").
    /// </summary>
    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            DeviceState.Output("dial " + number);
        }
    }

    /// <summary>
    /// How the map app routes to the destination.
    /// </summary>
    public enum NavigationMode
    {
        None,
        Driving
    }

    /// <summary>
    /// What the map app shows with the destination.
    /// </summary>
    public class MapLaunchOptions
    {
        public string Name { get; set; }

        public NavigationMode NavigationMode { get; set; }
    }

    /// <summary>
    /// Opens the phone's map app at a location (reported as "map &lt;lat&gt;,&lt;lon&gt; ...").
    /// </summary>
    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            string text = string.Format(CultureInfo.InvariantCulture, "map {0},{1}", location.Latitude, location.Longitude);
            if (!string.IsNullOrEmpty(options?.Name))
            {
                text += " \"" + options.Name + "\"";
            }
            if (options != null && options.NavigationMode != NavigationMode.None)
            {
                text += " route:" + options.NavigationMode;
            }
            DeviceState.Output(text);
            return Task.CompletedTask;
        }
    }
}
