/*
 * Pushes the status of dirty load stops and load stop groups to the server, one PUT each. Load
 * stops are always reported as Completed with their completion time, or the current time if it is
 * missing; groups send their own stored status. A successful response clears Dirty and saves the
 * row, and a failure leaves it for the next pass. Each of the two loops has its own catch, so an
 * exception among stops still lets groups sync, and the return value counts successes across both.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using DriverAssistant.Contracts.Shared;
    using DriverAssistant.Mobile.EventModels;
    using DriverAssistant.Mobile.Interfaces;
    using DriverAssistant.Mobile.LocalDB;
    using DriverAssistant.Mobile.Models;
    using System;
    using System.Threading.Tasks;

    public class LoadStopServerUpSync : ILoadStopServerUpSync
    {
        private readonly IDriverContext driverContext;

        private readonly IHttpDataHelper httpDataHelper;


        public LoadStopServerUpSync(IDriverContext driverContext, IHttpDataHelper httpDataHelper)
        {
            this.driverContext = driverContext;
            this.httpDataHelper = httpDataHelper;

        }


        public async Task<int> SyncAsync()
        {
            int counter = 0;
            try
            {
                var loadStops = await driverContext.QueryAsync<LoadStop>().Where(a => a.Dirty).ToListAsync();
                foreach (var loadStop in loadStops)
                {
                    // All callbacks are empty, so failed sends leave no log entry.
                    var response = await httpDataHelper.PutDataAsync<string>(new HttpEvents
                    {
                        OnAccessDenied = () => { },
                        OnError = msg => { },
                        NoNetworkEvent = () => { }
                    }, new Contracts.DriverApi.LoadStatusRequest
                    {
                        Id = loadStop.LoadStopId,
                        Status = LoadStopStatus.Completed,
                        Timestamp = loadStop.CompletedDateTimeOffset ?? DateTimeOffset.Now
                    }, "api/LoadStops/UpdateLoadStopStatus");
                    // A null response is treated the same as a failed one.
                    if (response != null && response.IsSuccess)
                    {
                        loadStop.Dirty = false;
                        await driverContext.UpdateAsync(loadStop);
                        counter++;
                    }
                }
            }
            catch (Exception)
            {

            }

            try
            {
                // This loop runs even when the load stop loop above threw.
                var loadStopGroups = await driverContext.QueryAsync<LoadStopGroup>().Where(a => a.Dirty).ToListAsync();
                foreach (var loadStopGroup in loadStopGroups)
                {
                    var response = await httpDataHelper.PutDataAsync<string>(new HttpEvents
                    {
                        OnAccessDenied = () => { },
                        OnError = msg => { },
                        NoNetworkEvent = () => { }
                    }, new Contracts.DriverApi.LoadStatusRequest
                    {
                        Id = loadStopGroup.LoadStopGroupId,
                        Status = loadStopGroup.LoadStopGroupStatus,
                        Timestamp = loadStopGroup.CompletedDateTimeOffset ?? DateTimeOffset.Now
                    }, "api/LoadStops/UpdateLoadStopGroupStatus");
                    if (response != null && response.IsSuccess)
                    {
                        loadStopGroup.Dirty = false;
                        await driverContext.UpdateAsync(loadStopGroup);
                        counter++;
                    }
                }
            }
            catch (Exception)
            {

            }

            // For example, if three stops succeed and the group query throws, the method returns
            // 3.
            return counter;
        }
    }
}
