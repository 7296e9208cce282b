using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Extensions;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.Services
{
    public class LocationTrackingSchedule : ILocationTrackingSchedule
    {
        private readonly IDriverContext driverContext;

        public LocationTrackingSchedule(IDriverContext driverContext)
        {
            this.driverContext = driverContext;
        }
        /// <summary>
        /// Tracking is due when, for any accepted group, a stop's open time or the span between two
        /// consecutive open times overlaps the window. For example, at 10:00 the window is 06:00 to
        /// 12:00. Stops opening at 03:00 and 14:00 each miss it, but their span 03:00 to 14:00
        /// overlaps.
        /// </summary>
        public async Task<bool> IsTrackingDueAsync()
        {
            // Tracking window is minus 4 hours from current time to plus 2 hours from current time.
            var window = new DateRange
            {
                Start = DateTimeOffset.Now.AddHours(-4),
                End = DateTimeOffset.Now.AddHours(2),
            };

            var loadStopGroups = await driverContext.QueryAsync<LoadStopGroup>().Where(a => a.LoadStopGroupStatus == LoadStopStatus.Accepted).ToListAsync();
            foreach (var item in loadStopGroups)
            {
                // Stops are sorted by open time so that consecutive pairs form spans; only the
                // first stop is also tested on its own.
                var loadStops = (await driverContext.QueryAsync<LoadStop>().Where(a => a.LoadStopGroupId == item.LoadStopGroupId).ToListAsync()).OrderBy(a => a.OpenDateTimeOffset).ToList();
                for (var x = 0; x < loadStops.Count; x++)
                {
                    if (x == 0)
                    {
                        if(window.IsOverlapping(loadStops[x].OpenDateTimeOffset))
                        {
                            return true;
                        }
                        continue;
                    }

                    var lastStopWindow = new DateRange
                    {
                        Start = loadStops[x - 1].OpenDateTimeOffset,
                        End = loadStops[x].OpenDateTimeOffset,
                    };


                    if (window.IsOverlapping(lastStopWindow))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
