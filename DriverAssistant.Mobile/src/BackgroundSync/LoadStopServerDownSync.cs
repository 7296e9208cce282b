/*
 * Fetches load stop groups from the server by posting the newest stored group update time. It
 * flattens each group's stops and their components into three lists of local rows, then stores
 * them. An empty local store gets a bulk insert of components, stops and groups in that order. A
 * store that already holds groups has each row inserted or replaced one at a time. SyncAsync
 * reports only the number of group rows written, and any exception makes it return 0.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using DriverAssistant.Contracts.DriverApi;
    using DriverAssistant.Contracts.Shared;
    using DriverAssistant.Contracts.Shared.Components;
    using DriverAssistant.Contracts.Shared.DriverApi;
    using DriverAssistant.Mobile.EventModels;
    using DriverAssistant.Mobile.Interfaces;
    using DriverAssistant.Mobile.LocalDB;
    using DriverAssistant.Mobile.Models;

    /// <summary>
    /// Downloads load groups changed since the newest stored one and writes them with their stops
    /// and components.
    /// </summary>
    public class LoadStopServerDownSync : ILoadStopServerDownSync
    {
        private readonly IDriverContext driverContext;

        private readonly IHttpDataHelper httpDataHelper;


        public LoadStopServerDownSync(IDriverContext driverContext, IHttpDataHelper httpDataHelper)
        {
            this.driverContext = driverContext;
            this.httpDataHelper = httpDataHelper;

        }


        /// <summary>
        /// Gathers the cutoff, calls the server and maps the whole response before any write, so a
        /// failure while mapping stores nothing.
        /// </summary>
        public async Task<int> SyncAsync()
        {
            try
            {

                LoadStopGroup lastLoadStopGroup = null;
                // The group with the latest UpdatedDateTimeOffset sets the change cutoff sent to
                // the server; with none stored, MinValue asks for everything.
                var loadstopgroupcount = driverContext.Query<LoadStopGroup>().Count();
                // The count is kept because zero here later selects the bulk-insert branch instead
                // of insert-or-replace.
                if (loadstopgroupcount > 0)
                {
                    var list = driverContext.Query<LoadStopGroup>().ToList();
                    // A linear scan keeps the group with the largest UpdatedDateTimeOffset, and on
                    // ties the first group read stays. With groups updated at 09:00 and 10:30, the
                    // request asks for changes after 10:30.
                    foreach (var storedGroup in list)
                    {
                        if (lastLoadStopGroup == null)
                        {
                            lastLoadStopGroup = storedGroup;
                            continue;
                        }

                        if (storedGroup.UpdatedDateTimeOffset > lastLoadStopGroup.UpdatedDateTimeOffset)
                        {
                            lastLoadStopGroup = storedGroup;
                        }
                    }
                }

                var request = new LoadStopGroupRequest { MaxUpdatedDateTime = DateTimeOffset.MinValue };
                if (lastLoadStopGroup != null)
                {
                    request.MaxUpdatedDateTime = lastLoadStopGroup.UpdatedDateTimeOffset;
                }

                // IsSuccess is never checked here; the callbacks are empty and the loop below
                // reads response.Model directly.
                var response = await httpDataHelper.PostDataAsync<System.Collections.Generic.IEnumerable<Contracts.LoadStopGroupDriverResponse>>(new HttpEvents
                {
                    OnAccessDenied = () => { },
                    OnError = msg => { },
                    NoNetworkEvent = () => { }
                }, request, "api/LoadStops/GetLoadStops");

                // Rows for the whole response are gathered by table rather than by group, so each
                // table can be written with one call in the bulk branch.
                var LoadStopGroupList = new System.Collections.Generic.List<LoadStopGroup>();
                var LoadStopList = new System.Collections.Generic.List<LoadStop>();
                var BaseLoadStopComponentList = new System.Collections.Generic.List<BaseLoadStopComponent>();

                // A null response or Model throws here and the method returns 0 without writing
                // anything.
                foreach (var groupResponse in response.Model)
                {
                    // Each group response maps to one LoadStopGroup; OfferAmount comes from Offer,
                    // and the response DateTime fields fill the DateTimeOffset columns.
                    var loadStopGroup = new LoadStopGroup
                    {
                        OfferAmount = groupResponse.Offer,
                        CompanyId = groupResponse.CompanyId,
                        CompletedDateTimeOffset = groupResponse.CompletedDateTime,
                        CreatedDateTimeOffset = groupResponse.CreatedDateTime,
                        Description = groupResponse.Description,
                        DriverId = groupResponse.DriverId,
                        LoadStopGroupId = groupResponse.LoadStopGroupId,
                        LoadStopGroupStatus = groupResponse.LoadStopGroupStatus,
                        UpdatedDateTimeOffset = groupResponse.UpdatedDateTime
                    };
                    LoadStopGroupList.Add(loadStopGroup);

                    // A group whose LoadStops is null throws and ends the whole sync, as does a
                    // stop whose LoadStopComponents is null when TempReq or the inner loop reads
                    // it.
                    foreach (var stopResponse in groupResponse.LoadStops)
                    {
                        // A missing latitude or longitude is stored as 0, and LoadStopGroupId is
                        // set from the parent group object built just above.
                        var loadStop = new LoadStop
                        {
                            City = stopResponse.City,
                            ContactName = stopResponse.ContactName,
                            Country = stopResponse.Country,
                            Latitude = stopResponse.Latitude ?? 0,
                            Longitude = stopResponse.Longitude ?? 0,
                            LoadStopId = stopResponse.LoadStopId,
                            OpenDateTimeOffset = stopResponse.OpenDateTime,
                            CloseDateTimeOffset = stopResponse.CloseDateTime,
                            CreatedDateTimeOffset = stopResponse.CreatedDateTime,
                            UpdatedDateTimeOffset = stopResponse.UpdatedDateTime,
                            State = stopResponse.State,
                            StopType = stopResponse.StopType,
                            LoadStopGroupId = loadStopGroup.LoadStopGroupId,
                            StopReferenceId = stopResponse.StopReferenceId,
                            StreetAddress = stopResponse.StreetAddress,
                            StreetAddress2 = stopResponse.StreetAddress2,
                            StreetAddress3 = stopResponse.StreetAddress3,
                            ZipCode = stopResponse.ZipCode,
                            DestinationName = stopResponse.DestinationName,
                            Dirty = false,
                            // A Mobile_Message_Required component flags its stop as needing
                            // temperatures, on the first download as on later ones.
                            TempReq = stopResponse.LoadStopComponents.Any(a => a.ComponentType == ComponentType.Mobile_Message_Required),
                            CompletedDateTimeOffset = stopResponse.CompletedDateTime,
                        };

                        LoadStopList.Add(loadStop);

                        foreach (var loadStopComponent in stopResponse.LoadStopComponents)
                        {
                            // Server timestamps are copied as they are, including the client
                            // completion and server received times, so a component already
                            // completed elsewhere arrives with its completion time. LoadStopId
                            // comes from the component response, not from the enclosing stop.
                            var baseLoadStopComponent = new BaseLoadStopComponent
                            {
                                LoadStopComponentId = loadStopComponent.LoadStopComponentId,
                                LoadStopId = loadStopComponent.LoadStopId,
                                SequenceNumber = loadStopComponent.SequenceNumber,
                                ComponentStageType = loadStopComponent.ComponentStageType,
                                ComponentType = loadStopComponent.ComponentType,
                                ServerCreatedDateTimeOffset = loadStopComponent.CreatedDateTime,
                                ClientCompletedDateTimeOffset = loadStopComponent.ClientCompletedDateTime,
                                ServerReceivedDateTimeOffset = loadStopComponent.ServerReceivedDateTime,
                                Description = loadStopComponent.Description,
                                Title = loadStopComponent.Title,
                                PostCompletedMessage = loadStopComponent.PostCompletedMessage,
                                Dirty = false,
                                ComponentJSON = loadStopComponent.ComponentJSON
                            };
                            BaseLoadStopComponentList.Add(baseLoadStopComponent);
                        }
                    }
                }

                // These tallies sum whatever the insert calls return, and only the group tally
                // leaves the method.
                int loadstopgroupinsertcount = 0;
                int loadstopinsertcount = 0;
                int loadstopcomponentinsertcount = 0;
                // An empty store gets a bulk insert; if any insert throws, all loads are purged so
                // no partial tree is left.
                if (loadstopgroupcount == 0)
                {
                    try
                    {
                        // Components go in first and groups last, so if any insert throws, the
                        // group tally is still 0 and the method returns 0 after the purge.
                        loadstopcomponentinsertcount += await driverContext.InsertAllAsync(BaseLoadStopComponentList);
                        loadstopinsertcount += await driverContext.InsertAllAsync(LoadStopList);
                        loadstopgroupinsertcount += await driverContext.InsertAllAsync(LoadStopGroupList);
                    }
                    catch (Exception)
                    {
                        await driverContext.PurgeLoadStopsAsync();
                    }
                }
                else
                {
                    // Rows already stored are overwritten; server copies always carry Dirty false,
                    // so a local change still waiting to upload is replaced.
                    foreach (var loadStopComponent in BaseLoadStopComponentList)
                    {
                        // This branch has no inner catch, so an exception here reaches the outer
                        // catch: rows already replaced stay written and the method returns 0.
                        loadstopcomponentinsertcount += driverContext.InsertOrReplace(loadStopComponent);
                    }

                    foreach (var loadStop in LoadStopList)
                    {
                        loadstopinsertcount += driverContext.InsertOrReplace(loadStop);
                    }

                    foreach (var loadStopGroup in LoadStopGroupList)
                    {
                        // A group already stored is replaced by its server copy, which moves the
                        // cutoff used on the next pass forward.
                        loadstopgroupinsertcount += driverContext.InsertOrReplace(loadStopGroup);
                    }
                }


                // Only the group count is returned, not stops or components.
                return loadstopgroupinsertcount;
            }
            catch (Exception)
            {
            }

            // This is reached only when an exception was caught, whatever was written before it.
            return 0;

        }
    }
}
