using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Interfaces;
using System;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Runs a sync pass at once after a local change, but only while the driver holds an API token.
    /// </summary>
    public class AuthenticatedSyncService : IAuthenticatedSyncService
    {
        private readonly ISyncService syncService;
        private readonly IAppSettings appSettings;

        public AuthenticatedSyncService(ISyncService syncService, IAppSettings appSettings)
        {
            this.syncService = syncService;
            this.appSettings = appSettings;
        }

        public async Task TryToSyncAsync()
        {
            if (appSettings.APIToken.HasValue)
            {
                await syncService.RunOnce();
            }
        }

        /// <summary>
        /// Errors are swallowed, since no caller waits for the result.
        /// </summary>
        public void TryToSyncFireandForget()
        {
            Task.Run(async () =>
            {
                try
                {
                    await TryToSyncAsync();
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
