/*
 * Contract for downloading driver messages; SyncService awaits the pass and discards the returned
 * integer.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public interface IDriverMessagesServerSync
    {
        Task<int> SyncAsync();
    }
}
