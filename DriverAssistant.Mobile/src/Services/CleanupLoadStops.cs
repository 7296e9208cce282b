/*
 * Removes every local group in one status and, before each group, its stops and their components,
 * deleting children before parents. Each row goes in its own delete call with no enclosing
 * transaction, so a failure midway leaves the earlier deletions in place.
 */
using System.Threading.Tasks;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Deletes the local loads in a given status together with their stops and the stops' tasks.
    /// </summary>
    public class CleanupLoadStops : ICleanupLoadStops
    {
        private readonly IDriverContext driverContext;

        public CleanupLoadStops(IDriverContext driverContext)
        {
            this.driverContext = driverContext;
        }

        public async Task CleanupAsync(LoadStopStatus loadStopStatus)
        {
            // An unmatched status gives an empty list, and nothing is deleted.
            var loadStopGroups = await driverContext.QueryAsync<LoadStopGroup>().Where(a => a.LoadStopGroupStatus == loadStopStatus).ToListAsync();
            foreach (var loadStopGroup in loadStopGroups)
            {
                var loadStops = await driverContext.QueryAsync<LoadStop>().Where(a => a.LoadStopGroupId == loadStopGroup.LoadStopGroupId).ToListAsync();
                foreach (var loadStop in loadStops)
                {
                    var components = await driverContext.QueryAsync<BaseLoadStopComponent>().Where(a => a.LoadStopId == loadStop.LoadStopId).ToListAsync();
                    foreach (var component in components)
                    {
                        await driverContext.DeleteAsync(component);
                    }

                    // The stop goes only after all of its components, so no component is left
                    // pointing at a removed stop if the loop stops early.
                    await driverContext.DeleteAsync(loadStop);
                }

                await driverContext.DeleteAsync(loadStopGroup);
            }
        }
    }
}
