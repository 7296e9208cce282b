/*
 * Uploads locally stored temperature readings that have no server receipt time, in one POST, then
 * trims the local table on success. Exceptions from the query or the HTTP call are swallowed,
 * leaving the rows for a later pass.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using DriverAssistant.Contracts.Shared.Components;
    using DriverAssistant.Mobile.EventModels;
    using DriverAssistant.Mobile.Interfaces;
    using DriverAssistant.Mobile.LocalDB;

    public class TemperatureServerSync : ITemperatureServerSync
    {
        private readonly IDriverContext driverContext;
        private readonly IHttpDataHelper httpDataHelper;
        private readonly IAppSettings appSettings;

        public TemperatureServerSync(IDriverContext driverContext, IAppSettings appSettings, IHttpDataHelper httpDataHelper)
        {
            this.driverContext = driverContext;
            this.httpDataHelper = httpDataHelper;
            this.appSettings = appSettings;
        }

        public async Task SyncAsync()
        {
            try
            {
                var temperatures = driverContext.Query<Models.Temperature>().Where(a => a.ServerReceivedDateTime == null).ToList();
                var serverUpdates = temperatures.Select(a => new TemperatureComponentUpdate() { Temperature = a.Temp, CompletedDateTime = a.CompletedDateTimeOffset }).ToList();

                // Nothing is posted when there are no unsent readings.
                if (temperatures.Any() == true)
                {
                    // The event handlers are empty, so access-denied and error outcomes show only
                    // through IsSuccess.
                    var restResponse = await this.httpDataHelper.PostDataAsync<string>(new HttpEvents()
                    {
                        OnAccessDenied = () => { },
                        OnError = (msg) => { }
                    }, serverUpdates, "api/TemperatureUpdate");

                    if (restResponse.IsSuccess == true)
                    {
                        // The reading with the highest TemperatureId is kept and stamped, and
                        // every other sent reading is deleted; for example, ids 4, 7 and 9 delete
                        // 4 and 7 and keep 9.
                        var lastTemp = temperatures.OrderBy(e => e.TemperatureId).LastOrDefault();

                        temperatures.Remove(lastTemp);
                        foreach(var temp in temperatures)
                        {
                            driverContext.Delete(temp);
                        }

                        // Marks the kept row as received, using the device's current local time.
                        lastTemp.ServerReceivedDateTimeOffset = DateTimeOffset.Now;
                        driverContext.Update(lastTemp);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
