/*
 * Guards a multi-step sync so that overlapping calls become no-ops. RunOnce claims a static flag
 * under a lock, starts UpdateAsync and clears the flag when the returned task finishes.
 * UpdateAsync runs the injected syncs in a fixed order, reading the local driver store and posting
 * to the messaging center, and swallows exceptions so a failing step just ends the pass.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System;
    using System.Threading.Tasks;
    using DriverAssistant.Mobile.Interfaces;
    using DriverAssistant.Mobile.LocalDB;
    using DriverAssistant.Mobile.Models;
    using DriverAssistant.Mobile.Models.Messages;
    using Xamarin.Forms;

    /// <summary>
    /// Runs one background sync pass that uploads stop changes, refreshes company data, announces
    /// new stops, downloads driver messages and sends temperatures.
    /// </summary>
    public class SyncService : ISyncService
    {
        // assures that only one request runs at a time
        private static bool Running = false;

        /// <summary>
        /// Guards only the check-and-set of Running; because both are static, the guard is shared
        /// by every SyncService instance.
        /// </summary>
        private static readonly object RunLock = new object();

        private readonly IDriverContext driverContext;
        private readonly ICompanyServerSync companyServerSync;
        private readonly ILoadStopServerSync loadStopServerSync;
        private readonly IDriverMessagesServerSync driverMessagesServerSync;
        private readonly ITemperatureServerSync temperatureServerSync;
        private readonly IAppSettings appSettings;
        private readonly IMessagingCenter messageCenterService;

        public SyncService(
            IDriverContext driverContext,
            ICompanyServerSync companyServerSync,
            ILoadStopServerSync loadStopServerSync,
            IDriverMessagesServerSync driverMessagesServerSync,
            ITemperatureServerSync temperatureServerSync,
            IAppSettings appSettings,
            IMessagingCenter messageCenterService)
        {
            this.driverContext = driverContext;
            this.companyServerSync = companyServerSync;
            this.loadStopServerSync = loadStopServerSync;
            this.driverMessagesServerSync = driverMessagesServerSync;
            this.temperatureServerSync = temperatureServerSync;
            this.appSettings = appSettings;
            this.messageCenterService = messageCenterService;
        }

        public Task RunOnce()
        {
            lock (RunLock)
            {
                if (Running)
                {
                    // A pass is already in progress, so this call returns a completed task and no
                    // second pass is queued.
                    return Task.CompletedTask;
                }

                Running = true;
            }

            try
            {
                // The continuation resets Running whether UpdateAsync succeeds or faults, so the
                // task handed to the caller completes only after the flag is cleared.
                return UpdateAsync().ContinueWith(t => { Running = false; });
            }
            catch (Exception)
            {
                // Clears the flag if starting the pass throws, so later calls are not locked out.
                Running = false;
            }

            return Task.CompletedTask;
        }

        private async Task UpdateAsync()
        {
            try
            {
                // No pass runs while offline or before a Driver row exists locally; returning here
                // still lets RunOnce's continuation clear the flag.
                if (appSettings.InternetAvailable == false || driverContext.Query<Driver>().FirstOrDefault() == null)
                {
                    return;
                }

                // Stops sync before company data and their result is kept, so the new-stop event
                // goes out only after the company sync finishes; for example, a result of 3 sends
                // one event and 0 sends none.
                var loadsSynced = await loadStopServerSync.SyncAsync();

                await companyServerSync.SyncAsync();

                if (loadsSynced > 0)
                {
                    messageCenterService.Send<NewLoadStopEvent>(new NewLoadStopEvent(), NewLoadStopEvent.name);
                }

                await driverMessagesServerSync.SyncAsync();

                // Temperatures go last, so an exception in any earlier step skips them for this
                // pass.
                await temperatureServerSync.SyncAsync();
            }
            catch (Exception)
            {
            }
        }
    }
}
