/*
 * Reads load groups, their stops and the stops' components from the local store and turns them
 * into list view models. GetLoadStops feeds a per-stop list with straight-line distances from the
 * device. The pending and other-status lists share GetLoads, which builds one card per group with
 * its route mileage, commodity titles and accessorials. Both rely on Miles for great-circle
 * distances between coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.ViewModels;

namespace DriverAssistant.Mobile.Factories
{
    /// <summary>
    /// Builds the list view models of stops and loads from the local store.
    /// </summary>
    public class CreationLoadStopViewsFactory : ICreationLoadStopViewsFactory
    {
        private readonly IDriverContext driverContext;
        private readonly INavigateService navigateService;
        private readonly IMapDirectionsService mapDirectionsService;
        private readonly IGeolocator geolocator;

        public CreationLoadStopViewsFactory(IDriverContext driverContext, INavigateService navigateService, IMapDirectionsService mapDirectionsService, IGeolocator geolocator)
        {
            this.driverContext = driverContext;
            this.navigateService = navigateService;
            this.mapDirectionsService = mapDirectionsService;
            this.geolocator = geolocator;
        }

        /// <summary>
        /// Stops in open-time order; the distance of each is measured from the driver's last known
        /// position.
        /// </summary>
        public async Task<List<LoadStopViewModel>> GetLoadStops(Expression<Func<LoadStopGroup, bool>> loadstopgrppred, Func<LoadStop, bool> loadstoppred)
        {
            // Groups are filtered by the expression first and only their ids are kept, so stops
            // are fetched just for matching groups; an empty id list yields no stops.
            var groupIds = (await driverContext.QueryAsync<LoadStopGroup>().Where(loadstopgrppred).ToListAsync()).Select(g => g.LoadStopGroupId).ToList();
            var stops = await driverContext.QueryAsync<LoadStop>().Where(s => groupIds.Contains(s.LoadStopGroupId)).ToListAsync();
            var position = await geolocator.GetLastKnownLocationAsync();
            // The stop predicate is a plain delegate and runs in memory on the fetched rows. With
            // no last known fix every distance is null rather than zero.
            return stops.Where(loadstoppred)
                .OrderBy(s => s.OpenDateTimeOffset)
                .Select(s => new LoadStopViewModel(navigateService, mapDirectionsService, s,
                    position.HasValue ? Miles(position.Value.Latitude, position.Value.Longitude, s.Latitude, s.Longitude) : (double?)null))
                .ToList();
        }

        /// <summary>
        /// Offers: groups still Assigned (Pending), as the menu counts them.
        /// </summary>
        public Task<List<PendingLoadStopsViewModel>> GetPendingLoadStops()
        {
            return GetLoads(g => g.LoadStopGroupStatus == LoadStopStatus.Assigned,
                (g, stops, miles, commodities, accessorials) => new PendingLoadStopsViewModel(g, stops, miles, commodities, accessorials));
        }

        /// <summary>
        /// Every group neither offered, taken nor completed, as the menu counts them.
        /// </summary>
        public Task<List<RejectedLoadStopsViewModel>> GetRejectedStops()
        {
            // Any status outside these three lands here, whatever it is.
            return GetLoads(g => g.LoadStopGroupStatus != LoadStopStatus.Assigned && g.LoadStopGroupStatus != LoadStopStatus.Accepted && g.LoadStopGroupStatus != LoadStopStatus.Completed,
                (g, stops, miles, commodities, accessorials) => new RejectedLoadStopsViewModel(g, stops, miles, commodities, accessorials));
        }

        /// <summary>
        /// One card per group with stops, ordered by the first stop's open time; the distance is the
        /// route's, stop to stop.
        /// </summary>
        private async Task<List<T>> GetLoads<T>(Expression<Func<LoadStopGroup, bool>> groupPredicate, Func<LoadStopGroup, List<LoadStop>, double?, IEnumerable<string>, IEnumerable<string>, T> create)
        {
            // Each card is kept with its first stop's open time so the cards can be sorted after
            // the loop, since the groups come back in store order.
            var loads = new List<(DateTimeOffset open, T card)>();
            foreach (var group in await driverContext.QueryAsync<LoadStopGroup>().Where(groupPredicate).ToListAsync())
            {
                var groupId = group.LoadStopGroupId;
                var stops = (await driverContext.QueryAsync<LoadStop>().Where(s => s.LoadStopGroupId == groupId).ToListAsync()).OrderBy(s => s.OpenDateTimeOffset).ToList();
                // A group without stops gives no card, as there is no open time to sort it by.
                if (stops.Count == 0) continue;
                var stopIds = stops.Select(s => s.LoadStopId).ToList();
                var components = await driverContext.QueryAsync<BaseLoadStopComponent>().Where(c => stopIds.Contains(c.LoadStopId)).ToListAsync();
                // A commodity component whose list is null adds no titles.
                var commodities = components.Where(c => c.ComponentType == ComponentType.Commodity)
                    .SelectMany(c => c.GetComponent<CommodityComponent>().Commodities ?? new List<CommodityItem>()).Select(i => i.Title);
                var accessorials = components.Where(c => c.ComponentType == ComponentType.Accessorials)
                    .SelectMany(c => c.GetComponent<AccessorialsComponent>().Accessorials);
                // Route mileage sums the legs in open-time order: stops A, B, C give Miles(A,B) +
                // Miles(B,C). A single stop has no leg, so the value is null, not zero.
                var miles = stops.Count > 1
                    ? stops.Zip(stops.Skip(1), (a, b) => Miles(a.Latitude, a.Longitude, b.Latitude, b.Longitude)).Sum()
                    : (double?)null;
                // The commodities and accessorials are deferred queries over the loaded
                // components; they are enumerated only when the card reads them.
                loads.Add((stops[0].OpenDateTimeOffset, create(group, stops, miles, commodities, accessorials)));
            }
            return loads.OrderBy(l => l.open).Select(l => l.card).ToList();
        }

        /// <summary>
        /// Great-circle distance in miles.
        /// </summary>
        private static double Miles(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            const double EarthRadiusMiles = 3958.8;
            double Radians(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Radians(latitude2 - latitude1) / 2), 2)
                    + Math.Cos(Radians(latitude1)) * Math.Cos(Radians(latitude2)) * Math.Pow(Math.Sin(Radians(longitude2 - longitude1) / 2), 2);
            // Haversine formula on a sphere of 3958.8 miles. Example: one degree of latitude along
            // a meridian gives a = sin²(0.5°), so the result is 2 × 3958.8 × 0.5° in radians,
            // about 69.1 miles.
            return 2 * EarthRadiusMiles * Math.Asin(Math.Sqrt(a));
        }
    }
}
