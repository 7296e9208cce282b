/*
 * Geolocation contract that uses Xamarin.Essentials accuracy levels but returns the app's own
 * nullable Position. Callers can read the last known location or wait for a position up to the
 * given timeout.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System;
    using System.Threading.Tasks;
    using DriverAssistant.Mobile.Models;
    using Xamarin.Essentials;

    //
    // Summary:
    //     A contract for Geolocation requests.
    public interface IGeolocator
    {
        GeolocationAccuracy DesiredAccuracy { get; set; }

        Task<Models.Position?> GetLastKnownLocationAsync();
        Task<Models.Position?> GetPositionAsync(TimeSpan timeout);
    }
}
