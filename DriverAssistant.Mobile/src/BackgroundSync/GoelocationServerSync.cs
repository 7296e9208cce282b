/*
 * Uploads driver positions and keeps them in the local database while they cannot be sent. Public
 * SyncAsync takes a fresh location only when tracking is due or the caller skips the check;
 * otherwise it passes null, so only stored rows are flushed. The private SyncAsync posts all
 * stored locations plus the new one in a single request and deletes the stored rows only after the
 * server accepts them. When there is no internet or the post fails, the new position is stored for
 * a later attempt. Exceptions are swallowed.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using DriverAssistant.Contracts.DriverApi;
    using DriverAssistant.Mobile.EventModels;
    using DriverAssistant.Mobile.Interfaces;
    using DriverAssistant.Mobile.LocalDB;
    using DriverAssistant.Mobile.Models;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    public class GoelocationServerSync : IGeolocationServerSync
    {
        private readonly IDriverContext driverContext;
        private readonly IHttpDataHelper httpDataHelper;
        private readonly IAppSettings appSettings;
        private readonly ILocationTrackingSchedule locationTrackingSchedule;
        private readonly IGeolocationService geolocationService;
        /// <summary>
        /// 12 * 4 * 30 * 2 = 2880 stored rows before SaveForLaterAsync trims.
        /// </summary>
        private readonly int MaxLocations = 12 * 4 * 30 * 2; // every 5 mins 12 hours * 4 every hour * 30 days * 2 months

        public GoelocationServerSync(IDriverContext driverContext, IAppSettings appSettings, IHttpDataHelper httpDataHelper,
            ILocationTrackingSchedule locationTrackingSchedule, IGeolocationService geolocationService)
        {
            this.driverContext = driverContext;
            this.httpDataHelper = httpDataHelper;
            this.appSettings = appSettings;
            this.locationTrackingSchedule = locationTrackingSchedule;
            this.geolocationService = geolocationService;
        }

        private async Task SyncAsync(Position? p)
        {
            try
            {
                if (!appSettings.InternetAvailable)
                {
                    await SaveForLaterAsync(p);
                    return;
                }

                // The snapshot is taken before the post, so only rows that were actually sent are
                // deleted afterwards.
                var locsnotsent = driverContext.Query<DriverLocation>().ToList();
                var updatereq = locsnotsent.Select(a => new LocationUpdateRequest
                {
                    Latitude = a.Latitude,
                    Longitude = a.Longitude,
                    UpdateTimestamp = a.CreatedDateTimeOffset
                }).ToList();

                // The new point is stamped with the current time, not a time taken from the
                // position.
                if (p != null)
                {
                    updatereq.Add(new LocationUpdateRequest
                    {
                        Latitude = p.Value.Latitude,
                        Longitude = p.Value.Longitude,
                        UpdateTimestamp = DateTimeOffset.Now
                    });
                }

                var locationupdated = await httpDataHelper.PostDataAsync<string>(new HttpEvents
                {
                    OnAccessDenied = () => { },
                    OnError = msg => { }
                }, updatereq, "api/LocationUpdate");

                // On failure the stored rows stay and the new point is added to them, so the next
                // post includes it.
                if (!locationupdated.IsSuccess)
                {
                    await SaveForLaterAsync(p);
                    return;
                }

                foreach (var driverLocation in locsnotsent)
                {
                    driverContext.Delete(driverLocation);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// A null position stores nothing and yields 0. Once the count exceeds 2880, the 1440 rows
        /// with the lowest DriverLocationId are deleted before the insert; for example, 2881 rows
        /// become 1441, then 1442.
        /// </summary>
        private Task<int> SaveForLaterAsync(Position? p)
        {
            if (p == null)
            {
                return Task.FromResult(0);
            }
            // make room
            if (driverContext.Query<DriverLocation>().Count() > MaxLocations)
            {
                var loclist = driverContext.Query<DriverLocation>().OrderBy(a => a.DriverLocationId).Take(MaxLocations / 2).ToList();
                foreach (var driverLocation in loclist)
                {
                    driverContext.Delete(driverLocation);
                }
            }

            return driverContext.InsertAsync(new DriverLocation
            {
                CreatedDateTimeOffset = DateTimeOffset.Now,
                Latitude = p.Value.Latitude,
                Longitude = p.Value.Longitude
            });
        }

        public async Task SyncAsync(bool skipduecheck = false)
        {
            // IsTrackingDueAsync is awaited even when skipduecheck is true, because it is
            // evaluated first.
            if (await this.locationTrackingSchedule.IsTrackingDueAsync() || skipduecheck)
            {
                var loc = await this.geolocationService.GetCurrentLocationAsync();
                await this.SyncAsync(loc);
            }
            else
            {
                await this.SyncAsync(null);
            }
        }
    }
}
