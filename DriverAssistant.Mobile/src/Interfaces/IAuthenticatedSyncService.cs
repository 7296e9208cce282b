/*
 * Offers a sync that can either be awaited or started without waiting for it.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;

    public interface IAuthenticatedSyncService
    {
        void TryToSyncFireandForget();

        Task TryToSyncAsync();
    }
}
