using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Accepts an offered load group locally and uploads the change at once.
    /// </summary>
    public class AuthenticatedAcceptService : IAuthenticatedAcceptService
    {
        private readonly IDriverContext driverContext;
        private readonly IAppSettings appSettings;
        private readonly ILoadStopServerUpSync loadStopServerUpSync;

        public AuthenticatedAcceptService(IDriverContext driverContext, IAppSettings appSettings, ILoadStopServerUpSync loadStopServerUpSync)
        {
            this.driverContext = driverContext;
            this.appSettings = appSettings;
            this.loadStopServerUpSync = loadStopServerUpSync;
        }

        /// <summary>
        /// True when the server took the acceptance, false when it refused it, null when offline.
        /// In the last two cases the group stays Dirty and the next sync pass retries it.
        /// </summary>
        public async Task<bool?> TryToAccept(int stopgroupid)
        {
            var group = await driverContext.GetAsync<LoadStopGroup>(stopgroupid);
            group.LoadStopGroupStatus = LoadStopStatus.Accepted;
            group.Dirty = true;
            await driverContext.UpdateAsync(group);

            if (!appSettings.InternetAvailable)
            {
                return null;
            }

            // The up-sync clears Dirty only on the rows the server accepted.
            await loadStopServerUpSync.SyncAsync();
            return !(await driverContext.GetAsync<LoadStopGroup>(stopgroupid)).Dirty;
        }
    }
}
