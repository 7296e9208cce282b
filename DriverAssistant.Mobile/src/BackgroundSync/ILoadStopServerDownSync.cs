namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public interface ILoadStopServerDownSync
    {
        /// <summary>
        /// Returns the number of stop groups written.
        /// </summary>
        Task<int> SyncAsync();
    }
}
