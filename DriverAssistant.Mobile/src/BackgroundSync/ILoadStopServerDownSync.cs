namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public interface ILoadStopServerDownSync
    {
        /// <summary>
        /// Returns the number of stops downloaded.
        /// </summary>
        Task<int> SyncAsync();
    }
}
