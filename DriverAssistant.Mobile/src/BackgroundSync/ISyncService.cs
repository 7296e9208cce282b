/*
 * Contract for a single sync pass, implemented by SyncService, which skips overlapping calls.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public interface ISyncService
    {
        Task RunOnce();
    }
}
