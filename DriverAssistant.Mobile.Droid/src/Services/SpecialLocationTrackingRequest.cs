using System.Threading.Tasks;
using DriverAssistant.Mobile.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.Droid.Services
{
    /// <summary>
    /// The prominent disclosure Android asks for before background location: true when background
    /// location is already granted, else the driver's answer to the alert.
    /// </summary>
    public class SpecialLocationTrackingRequest : ISpecialLocationTrackingRequest
    {
        public async Task<bool> RequestPermission()
        {
            if (await Permissions.CheckStatusAsync<Permissions.LocationAlways>() == PermissionStatus.Granted)
            {
                return true;
            }

            return await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert("Location Tracking",
                "Driver Assistant collects location data to track your loads and report arrivals at your stops, even when the app is closed or not in use.",
                "Allow", "Deny"));
        }
    }
}
