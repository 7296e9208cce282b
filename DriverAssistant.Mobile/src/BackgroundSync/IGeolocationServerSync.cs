/*
 * Contract for sending location data; skipduecheck defaults to false and lets a caller bypass the
 * due check.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public interface IGeolocationServerSync
    {
        Task SyncAsync(bool skipduecheck = false);
    }
}
