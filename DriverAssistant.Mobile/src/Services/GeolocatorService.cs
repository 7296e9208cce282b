/*
 * Maps Xamarin.Essentials locations to the app's Position, keeping only latitude and longitude,
 * and turns every exception into a null result.
 */
using System;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Interfaces;
using Xamarin.Essentials;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Reads the device position through Xamarin.Essentials Geolocation. A missing fix, disabled
    /// location or refused permission all give null.
    /// </summary>
    public class GeolocatorService : IGeolocator
    {
        /// <summary>
        /// Used only by GetPositionAsync; until it is set it holds the enum's default value.
        /// </summary>
        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public async Task<Models.Position?> GetLastKnownLocationAsync()
        {
            try
            {
                // Returns the platform's cached fix, which may be old, without requesting a new
                // one.
                return ToPosition(await Geolocation.GetLastKnownLocationAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<Models.Position?> GetPositionAsync(TimeSpan timeout)
        {
            try
            {
                // The timeout bounds the wait for a fresh fix.
                return ToPosition(await Geolocation.GetLocationAsync(new GeolocationRequest(DesiredAccuracy, timeout)));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Models.Position? ToPosition(Location location)
        {
            if (location == null)
            {
                return null;
            }

            // Altitude, accuracy and timestamp are dropped.
            return new Models.Position { Latitude = location.Latitude, Longitude = location.Longitude };
        }
    }
}
