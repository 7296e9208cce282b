/*
 * Runs one full sync pass. It pushes dirty components, then dirty load stops and groups, then
 * pulls server changes, and returns the sum of the three counts.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System.Threading.Tasks;

    public class LoadStopServerSync : ILoadStopServerSync
    {
        private readonly ILoadStopServerUpSync loadStopServerUpSync;
        private readonly ILoadStopServerDownSync loadStopServerDownSync;
        private readonly IComponentServerUpSync componentServerUpSync;

        public LoadStopServerSync(ILoadStopServerUpSync loadStopServerUpSync, ILoadStopServerDownSync loadStopServerDownSync,
            IComponentServerUpSync componentServerUpSync)
        {
            this.loadStopServerUpSync = loadStopServerUpSync;
            this.loadStopServerDownSync = loadStopServerDownSync;
            this.componentServerUpSync = componentServerUpSync;
        }

        /// <summary>
        /// Each step is awaited before the next starts, so component uploads finish before any load
        /// stop status is sent.
        /// </summary>
        public async Task<int> SyncAsync()
        {
            var componentupsynced = await this.componentServerUpSync.SyncAsync();
            var loadstopsupsynced = await this.loadStopServerUpSync.SyncAsync();
            var loadstopdownsynced = await this.loadStopServerDownSync.SyncAsync();
            return componentupsynced + loadstopsupsynced + loadstopdownsynced;
        }
    }
}
