/*
 * Contract for uploading stop changes, returning an integer result to the caller.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public interface ILoadStopServerUpSync
    {
        Task<int> SyncAsync();
    }
}
