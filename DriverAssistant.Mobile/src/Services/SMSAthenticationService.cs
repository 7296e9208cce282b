/*
 * Runs a two-step SMS sign-in against the API at appSettings.ApiUrl. RequestAuthenticationCode
 * strips the phone number to digits and posts it with a device type and the hash helper's key,
 * letting any failure propagate to the caller. Authenticate posts the texted code, maps a
 * successful reply to a Driver, and stores it through driverContext. It reports every outcome,
 * including exceptions, only through the SMSAthenticationServiceEvents callbacks. Each call builds
 * and disposes its own HttpClient, so the injected collaborators are the only state the two
 * methods share.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.EventModels;
using DriverAssistant.Contracts.DriverApi;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Coverage tools leave this whole class out of their reports.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SMSAthenticationService : ISMSAthenticationService
    {
        /// <summary>
        /// Despite the name, this value is passed as the media type of the request bodies in both
        /// methods; no Accept header is set.
        /// </summary>
        const string AcceptHeaderApplicationJson = "application/json";
        readonly IAppSettings appSettings;
        readonly IDriverContext driverContext;
        /// <summary>
        /// The hash helper is only consulted by RequestAuthenticationCode.
        /// </summary>
        readonly ISMSHashKeyhelper sMSHashKeyhelper;

        public SMSAthenticationService(IAppSettings appSettings, IDriverContext driverContext, ISMSHashKeyhelper sMSHashKeyhelper)
        {
            this.appSettings = appSettings;
            this.driverContext = driverContext;
            this.sMSHashKeyhelper = sMSHashKeyhelper;
        }

        /// <summary>
        /// Trades the texted code for the driver's account and reports the outcome only through the
        /// events; exceptions are caught and never reach the caller.
        /// </summary>
        public async Task Authenticate(string smscode, SMSAthenticationServiceEvents events)
        {
            // The timeout handler comes before the general one, so a timeout gets its own message.
            // If events is null, every outcome is dropped silently.
            try
            {
                using (var client = new HttpClient())
                {
                    // A null or malformed ApiUrl throws here and is reported through OnError. The
                    // relative paths below resolve against this base, so without a trailing slash
                    // its last path segment is replaced.
                    client.BaseAddress = new Uri(appSettings.ApiUrl);
                    // Ten-second limit; exceeding it ends up in the OperationCanceledException
                    // handler below.
                    client.Timeout = new TimeSpan(0, 0, 0, 10);

                    // The device type comes from settings here, whereas RequestAuthenticationCode
                    // takes it as an argument.
                    var requestContentObj = new ShortCodeTokenRequest
                    {
                        ShortCodeToken = smscode,
                        DeviceType = appSettings.DeviceType
                    };

                    var requestContent = new StringContent(JsonConvert.SerializeObject(requestContentObj), Encoding.UTF8, AcceptHeaderApplicationJson);

                    using (var response = await client.PostAsync("api/account/authshorttoken", requestContent))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            //deserialize json result
                            var jsonResult = await response.Content.ReadAsStringAsync();                            
                            // A body that deserializes to null, or any other exception while
                            // mapping or saving, falls to the general catch and surfaces as
                            // OnError.
                            var driverResponse = JsonConvert.DeserializeObject<AuthenticationDriverResponse>(jsonResult);

                            // The driver is inserted before OnAccessGranted fires, so a handler
                            // can already read it from driverContext. If the insert throws,
                            // OnError fires instead of OnAccessGranted.
                            var driver = new Driver
                            {
                                CreatedDateTimeOffset = driverResponse.CreatedDateTime,
                                DeviceType = driverResponse.DeviceType,
                                DriverApiToken = driverResponse.DriverApiToken.Value,
                                DriverId = driverResponse.DriverId,
                                DriverPushNotificationToken = driverResponse.DriverPushNotificationToken,
                                DriverStatus = driverResponse.DriverStatus,
                                LastContactDateTime = driverResponse.LastContactDateTime,
                                DOTNumber = driverResponse.DOTNumber,
                                DriverPhoneNumber = driverResponse.DriverPhoneNumber,
                                DriversLicenseNumber = driverResponse.DriversLicenseNumber,
                                DriversLicenseState = driverResponse.DriversLicenseState
                            };

                            //save token to db
                            await driverContext.InsertAsync(driver);

                            //return success
                            events?.OnAccessGranted?.Invoke();
                        }
                        else if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // A 401 means the code was refused. No body is read, and only
                            // OnAccessDenied fires.
                            events?.OnAccessDenied?.Invoke();
                        }
                        else
                        {
                            // For any status other than success or 401, the response body is
                            // folded into the message. For example, a 500 yields "StatusCode:
                            // InternalServerError returned" followed by the server text.
                            var msgFromServer = await response.Content.ReadAsStringAsync();
                            events?.OnError?.Invoke($"An error occured on the server. StatusCode: {response.StatusCode} returned\n {msgFromServer}");
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // call event method
                events?.OnError?.Invoke("The authentication connection timed out. Please try again later.");
            }
            catch (Exception ex)
            {
                // call event method
                events?.OnError?.Invoke("An error has occured: " + ex.Message);
            }
        }       

        /// <summary>
        /// Unlike Authenticate, nothing here is caught. Timeouts, connection failures, a bad ApiUrl
        /// and error statuses all surface as exceptions in the awaiting caller.
        /// </summary>
        public async Task RequestAuthenticationCode(string PhoneNumber, Contracts.Shared.DriverDeviceType DeviceType)
        {
            // Keeps digits only, so "(555) 123-4567" becomes "5551234567"; a null number becomes
            // an empty string rather than throwing.
            PhoneNumber = new string(PhoneNumber?.Where(char.IsDigit).ToArray());

            // The client is disposed when this block ends, after the response has been checked.
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(appSettings.ApiUrl);
                // Thirty seconds here against ten in Authenticate, since this call asks the back
                // office to send a text.
                client.Timeout = new TimeSpan(0, 0, 0, 30);

                // The hash helper's key and the digits-only number are sent together. A number
                // with no digits is still sent, as an empty string.
                var requestContentObj = new FirstShortCodeTokenRequest
                {
                    AndroidHash = sMSHashKeyhelper.GetAppHashKey(),
                    DeviceType = DeviceType,
                    PhoneNumber = PhoneNumber
                };

                var requestContent = new StringContent(JsonConvert.SerializeObject(requestContentObj), Encoding.UTF8, AcceptHeaderApplicationJson);

                using (var response = await client.PostAsync("api/account/requesttoken", requestContent))
                {
                    // Any non-success status throws HttpRequestException to the caller; this
                    // method has no try/catch and no event callbacks.
                    response.EnsureSuccessStatusCode();
                }
            }

            return;
        }
    }
}
