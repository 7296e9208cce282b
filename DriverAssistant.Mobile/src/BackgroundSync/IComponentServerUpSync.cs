namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    /// <summary>
    /// Service hook up for upsyncing completed components
    /// </summary>
    public interface IComponentServerUpSync
    {
        /// <summary>
        /// Returns a count of synced items.
        /// </summary>
        Task<int> SyncAsync();
    }
}
