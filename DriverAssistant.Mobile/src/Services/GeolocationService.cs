using System;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Interfaces;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Gives the driver's current position: a fresh fix when one comes within the timeout,
    /// otherwise the last known position, otherwise null.
    /// </summary>
    public class GeolocationService : IGeolocationService
    {
        private static readonly TimeSpan FixTimeout = TimeSpan.FromSeconds(10);

        private readonly IGeolocator geolocator;

        public GeolocationService(IGeolocator geolocator)
        {
            this.geolocator = geolocator;
        }

        public async Task<Models.Position?> GetCurrentLocationAsync()
        {
            return await geolocator.GetPositionAsync(FixTimeout) ?? await geolocator.GetLastKnownLocationAsync();
        }
    }
}
