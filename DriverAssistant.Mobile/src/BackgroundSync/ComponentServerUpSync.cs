/*
 * Pushes locally changed load-stop components to the server, one request per component. SyncAsync
 * loads every row flagged Dirty, builds a request body that depends on the component type, and
 * passes it to SyncUpAsync. SyncUpAsync sends it and, on success, stamps the server-received time,
 * clears Dirty and writes the row back. Signature and picture rows whose image file is gone are
 * marked as delivered without sending anything. An exception ends the pass early, and the number
 * of successful sends made before it is returned.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using DriverAssistant.Contracts.Shared.Components;
    using DriverAssistant.Mobile.EventModels;
    using DriverAssistant.Mobile.Interfaces;
    using DriverAssistant.Mobile.LocalDB;
    using DriverAssistant.Mobile.Models;
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using DriverAssistant.Contracts.DriverApi;

    public class ComponentServerUpSync : IComponentServerUpSync
    {
        private readonly IDriverContext driverContext;

        private readonly IHttpDataHelper httpDataHelper;

        private readonly IJobLog jobLog;

        public ComponentServerUpSync(IDriverContext driverContext, IHttpDataHelper httpDataHelper, IJobLog jobLog)
        {
            this.driverContext = driverContext;
            this.httpDataHelper = httpDataHelper;
            this.jobLog = jobLog;
        }

        /// <summary>
        /// Sends one payload with the given verb (PUT by default) to url, or to
        /// api/components/{LoadStopComponentId} when url is blank or whitespace, e.g. id 42 gives
        /// api/components/42. It returns true only when the response reports success. On failure
        /// the row keeps Dirty set, so the next SyncAsync pass retries it. The access-denied, error
        /// and no-network callbacks only write to the job log.
        /// </summary>
        private async Task<bool> SyncUpAsync(object payload, BaseLoadStopComponent baseLoadStopComponent, HttpCodes code = HttpCodes.PUT, string url = "")
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                url = $"api/components/{baseLoadStopComponent.LoadStopComponentId}";
            }

            var response = await httpDataHelper.SendDataAsync<string>(code, new HttpEvents
            {
                OnAccessDenied = () => { this.jobLog.AddLog($"OnAccessDenied SyncUpAsync {payload.GetType()}", "SyncUpAsync"); },
                OnError = msg => { this.jobLog.AddLog($"OnError SyncUpAsync {payload.GetType()} {msg}", "SyncUpAsync"); },
                NoNetworkEvent = () => { jobLog.AddLog($"NoNetworkEvent  SyncUpAsync {payload.GetType()}", "SyncUpAsync"); }
            }, payload, url);
            if (response.IsSuccess)
            {
                jobLog.AddLog($"SyncUpAsync {url} {payload.GetType()} SUCCESS", "SyncUpAsync");
                // Both fields are set before Update so the saved row no longer matches the Dirty
                // filter in SyncAsync and is not sent again.
                baseLoadStopComponent.ServerReceivedDateTimeOffset = DateTimeOffset.Now;
                baseLoadStopComponent.Dirty = false;
                driverContext.Update(baseLoadStopComponent);
                return true;
            }

            jobLog.AddLog($"SyncUpAsync {url} {payload.GetType()} FAILED", "SyncUpAsync");
            return false;
        }

        /// <summary>
        /// Returns how many components the server accepted; rows skipped for a missing image file
        /// are cleared but not counted.
        /// </summary>
        public async Task<int> SyncAsync()
        {
            int counter = 0;
            try
            {
                // The whole dirty set is read up front, then rows are sent one at a time, each
                // awaited before the next.
                var baseLoadStopComponents = await driverContext.QueryAsync<BaseLoadStopComponent>().Where(a => a.Dirty).ToListAsync();
                foreach (var baseLoadStopComponent in baseLoadStopComponents)
                {

                    object componentRequest = null;
                    // Signature and picture rows send the image file as base64; like the other
                    // types, a missing completion time falls back to now.
                    if (baseLoadStopComponent.ComponentType == ComponentType.eSignature)
                    {
                        var signatureCaptureComponent = baseLoadStopComponent.GetComponent<SignatureCaptureComponent>();
                        // With the image no longer on disk there is nothing to upload, so the row
                        // is cleared as if delivered; otherwise it would stay Dirty and be retried
                        // on every pass.
                        if (!File.Exists(signatureCaptureComponent.ImageSavePath))
                        {
                            baseLoadStopComponent.ServerReceivedDateTimeOffset = DateTimeOffset.Now;
                            baseLoadStopComponent.Dirty = false;
                            driverContext.Update(baseLoadStopComponent);
                            continue;
                        }

                        // Only the bare file name goes in the request; the whole file is read into
                        // memory and base64-encoded in one step.
                        componentRequest = new ImageCaptureComponentUpdateRequest
                        {
                            CompletedDateTime = baseLoadStopComponent.ClientCompletedDateTimeOffset ?? DateTimeOffset.Now,
                            FileName = Path.GetFileName(signatureCaptureComponent.ImageSavePath),
                            ImageData = Convert.ToBase64String(File.ReadAllBytes(signatureCaptureComponent.ImageSavePath))
                        };
                    }
                    else if (baseLoadStopComponent.ComponentType == ComponentType.Picture)
                    {
                        var imageCaptureComponent = baseLoadStopComponent.GetComponent<ImageCaptureComponent>();
                        if (!File.Exists(imageCaptureComponent.ImageSavePath))
                        {
                            baseLoadStopComponent.ServerReceivedDateTimeOffset = DateTimeOffset.Now;
                            baseLoadStopComponent.Dirty = false;
                            driverContext.Update(baseLoadStopComponent);
                            continue;
                        }
                        componentRequest = new ImageCaptureComponentUpdateRequest
                        {
                            CompletedDateTime = baseLoadStopComponent.ClientCompletedDateTimeOffset ?? DateTimeOffset.Now,
                            FileName = Path.GetFileName(imageCaptureComponent.ImageSavePath),
                            ImageData = Convert.ToBase64String(File.ReadAllBytes(imageCaptureComponent.ImageSavePath))
                        };
                    }
                    else
                    {
                        // Every other component type sends its stored ComponentJSON unchanged.
                        componentRequest = new BaseComponentUpdateRequest
                        {
                            CompletedDateTime = baseLoadStopComponent.ClientCompletedDateTimeOffset ?? DateTimeOffset.Now,
                            ComponentJSON = baseLoadStopComponent.ComponentJSON
                        };
                    }

                    // Uses the default PUT verb and the per-component URL.
                    counter += await SyncUpAsync(componentRequest, baseLoadStopComponent) ? 1 : 0;
                }
            }
            catch (Exception) { }

            // Because the catch is empty, an exception on the third of five rows (for example an
            // unreadable image) returns the count from the first two, and rows four and five wait
            // for the next call.
            return counter;
        }
    }
}
