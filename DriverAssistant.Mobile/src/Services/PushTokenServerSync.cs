/*
 * Sends the current push notification token and device type to the API's api/pushtoken/refresh
 * endpoint and reports authentication results through the Xamarin.Forms messaging center.
 * RegisterTokenAsync first requires an API token, then PUTs a TokenRefreshRequest using its own
 * HttpClient with a 10-second timeout. It returns false only when authentication fails, either
 * from a missing token or a 401 response, and true for every other outcome.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using DriverAssistant.Contracts.DriverApi;
using Newtonsoft.Json;
using Xamarin.Forms;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Models.Messages;
using DriverAssistant.Mobile;
using DriverAssistant.Mobile.Models;

namespace DriverAssistant.Mobile.Services
{
    [ExcludeFromCodeCoverage]
    public class PushTokenServerSync : IPushTokenServerSync
    {
        private readonly IAppSettings appSettings;
        private readonly IMessagingCenter messagingCenter;
        private const string AcceptHeaderApplicationJson = "application/json";
        private readonly string authenticationKeyName = "X-DriverApiKey";

        public PushTokenServerSync(IAppSettings appSettings, IMessagingCenter messagingCenter)
        {
            this.messagingCenter = messagingCenter;
            this.appSettings = appSettings;
        }

        public async Task<bool> RegisterTokenAsync()
        {
            // Without a token no request is sent, and the same AuthenticateFailureEvent that a 401
            // produces is published.
            if (!appSettings.APIToken.HasValue)
            {
                messagingCenter.Send(new AuthenticateFailureEvent(), AuthenticateFailureEvent.name);
                return false;
            }

            try
            {
                using (var client = new HttpClient())
                {
                    var push_token = appSettings.PushToken;
                    client.BaseAddress = new Uri(appSettings.ApiUrl);
                    client.Timeout = TimeSpan.FromSeconds(10);
                    client.DefaultRequestHeaders.Add(authenticationKeyName, appSettings.APIToken!.Value.ToString());
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(MediaTypeWithQualityHeaderValue.Parse(AcceptHeaderApplicationJson));
                    var request = new TokenRefreshRequest()
                    {
                        DeviceType = appSettings.DeviceType,
                        PushNotificationToken = push_token
                    };
                    var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, AcceptHeaderApplicationJson);
                    using (var response = await client.PutAsync("api/pushtoken/refresh", content))
                    {
                        // The branches run in this order: a non-2xx status other than 401 returns
                        // true with no message, a 401 publishes AuthenticateFailureEvent and
                        // returns false, and a 2xx publishes AuthenticateSuccessEvent and falls
                        // through to the final return true.
                        if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.Unauthorized)
                        {
                            await response.Content.ReadAsStringAsync();
                            return true;
                        }
                        else if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            messagingCenter.Send(new AuthenticateFailureEvent(), AuthenticateFailureEvent.name);
                            return false;
                        }
                        else if (response.IsSuccessStatusCode)
                        {
                            messagingCenter.Send(new AuthenticateSuccessEvent(), AuthenticateSuccessEvent.name);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
            }
            // This line is also reached when the request throws, including on a timeout, because
            // both catch blocks are empty, and in that case no event is sent.
            return true;
        }
    }
}
