/*
 * Contract for opening a location with Xamarin.Essentials map launch options.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;
    using Xamarin.Essentials;

    public interface IMapDirectionsService
    {
        Task OpenAsync(Location location, MapLaunchOptions options);
    }
}
