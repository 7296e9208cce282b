using DriverAssistant.Mobile.Interfaces;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DriverAssistant.Mobile.Services
{
    public class MapDirectionsService : IMapDirectionsService
    {
        /// <summary>
        /// Open and plot location on map
        /// </summary>
        /// <param name="location"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public Task OpenAsync(Location location, MapLaunchOptions options)
        {
            // Passes straight through to the Xamarin.Essentials Map, which opens the platform map
            // app.
            return Map.OpenAsync(location, options);
        }
    }
}
