/*
 * Contract for the stop sync; SyncService treats a result above zero as new stops and broadcasts
 * an event.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public interface ILoadStopServerSync
    {
        Task<int> SyncAsync();
    }
}
