// Stand-in for Xamarin.Essentials.Location, Geolocation, GeolocationRequest, GeolocationAccuracy,
// Connectivity and NetworkAccess (not usable here): the position and the network come from DeviceState.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A position on earth and when it was taken.
    /// </summary>
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
            this.Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }

    /// <summary>
    /// How exact a position fix is asked to be.
    /// </summary>
    public enum GeolocationAccuracy
    {
        Default,
        Lowest,
        Low,
        Medium,
        High,
        Best
    }

    /// <summary>
    /// The accuracy and time limit of one position request.
    /// </summary>
    public class GeolocationRequest
    {
        public GeolocationRequest()
        {
        }

        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            this.DesiredAccuracy = accuracy;
        }

        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            this.DesiredAccuracy = accuracy;
            this.Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }

    /// <summary>
    /// The device's position: null while DeviceState.Location is null (no fix).
    /// </summary>
    public static class Geolocation
    {
        /// <summary>The last fix as it was taken.</summary>
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(DeviceState.Location);

        public static Task<Location> GetLocationAsync() => GetLocationAsync(new GeolocationRequest());

        /// <summary>A fresh fix of the current position, stamped now.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            Location current = DeviceState.Location;
            return Task.FromResult(current == null ? null : new Location(current.Latitude, current.Longitude));
        }
    }

    /// <summary>
    /// What network the device reaches.
    /// </summary>
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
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
