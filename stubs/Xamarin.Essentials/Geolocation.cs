// Stand-in for Xamarin.Essentials.Location, Geolocation, GeolocationRequest, GeolocationAccuracy,
// Connectivity and NetworkAccess (not usable here): the position and the network come from DeviceState.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A position on earth.
    /// </summary>
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    /// <summary>
    /// How exact a position fix is asked to be.
    /// </summary>
    public enum GeolocationAccuracy
    {
        Default
    }

    /// <summary>
    /// The accuracy and time limit of one position request.
    /// </summary>
    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            this.DesiredAccuracy = accuracy;
            this.Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }

    /// <summary>
    /// The device's position: DeviceState.Location, null while the device has no fix.
    /// </summary>
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(DeviceState.Location);

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(DeviceState.Location);
    }

    /// <summary>
    /// What network the device reaches.
    /// </summary>
    public enum NetworkAccess
    {
        None,
        Internet
    }

    /// <summary>
    /// The device's network: Internet while DeviceState.NetworkOn, else None.
    /// </summary>
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => DeviceState.NetworkOn ? NetworkAccess.Internet : NetworkAccess.None;
    }
}
