/*
 * Contract for sending unsent temperature readings to the server, implemented by
 * TemperatureServerSync.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public interface ITemperatureServerSync
    {
        Task SyncAsync();
    }
}
