/*
 * Contract for syncing company data; SyncService awaits it but ignores the returned integer.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public interface ICompanyServerSync
    {
        Task<int> SyncAsync();
    }
}
