/*
 * Decides from the local store whether temperature readings are needed and whether one is due now.
 * Both checks first collect the uncompleted, temperature-requiring stops of accepted groups. The
 * due check then compares the newest stored reading against each such stop's Temperature interval.
 */
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Temperatures are tracked while an accepted group has an uncompleted stop that requires them
    /// (TempReq). A reading is due when none is stored, or when the newest is older than the
    /// interval of a tracked stop's Temperature component.
    /// </summary>
    public class TemperatureTrackingSchedule : ITemperatureTrackingSchedule
    {
        private readonly IDriverContext driverContext;

        public TemperatureTrackingSchedule(IDriverContext driverContext)
        {
            this.driverContext = driverContext;
        }

        public async Task<bool> IsTrackingAsync()
        {
            return (await GetTrackedStopIdsAsync()).Any();
        }

        public async Task<bool> IsTrackingDueAsync()
        {
            var stopIds = await GetTrackedStopIdsAsync();
            // With nothing tracked, no reading is due, even if none is stored.
            if (!stopIds.Any())
            {
                return false;
            }

            // Newest means the highest TemperatureId, not the latest completion time, and readings
            // from any load count.
            var last = driverContext.Query<Models.Temperature>().OrderByDescending(a => a.TemperatureId).FirstOrDefault();
            if (last == null)
            {
                return true;
            }

            var components = await driverContext.QueryAsync<BaseLoadStopComponent>().Where(a => stopIds.Contains(a.LoadStopId) && a.ComponentType == ComponentType.Temperature).ToListAsync();
            // Any single component suffices: a reading completed at 10:00 with a 30-minute
            // interval is due from 10:30 on. Tracked stops with no Temperature component give
            // false.
            return components.Any(a => last.CompletedDateTimeOffset.AddMinutes(a.GetComponent<TemperatureComponent>().IntervalMinutes) <= DateTimeOffset.Now);
        }

        private async Task<List<int>> GetTrackedStopIdsAsync()
        {
            var groupIds = (await driverContext.QueryAsync<LoadStopGroup>().Where(a => a.LoadStopGroupStatus == LoadStopStatus.Accepted).ToListAsync()).Select(a => a.LoadStopGroupId).ToList();
            // A null CompletedDateTime marks a stop as still open.
            var stops = await driverContext.QueryAsync<LoadStop>().Where(a => groupIds.Contains(a.LoadStopGroupId) && a.TempReq && a.CompletedDateTime == null).ToListAsync();
            return stops.Select(a => a.LoadStopId).ToList();
        }
    }
}
