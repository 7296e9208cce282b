/*
 * Checks that the API can be reached and that it accepts the stored API token by calling the
 * api/ping endpoint. The outcome becomes a PingResponses value, and the response body is kept as
 * version text. Each call builds and disposes its own HttpClient with a 10-second timeout,
 * separate from other request helpers.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.Services
{
    [ExcludeFromCodeCoverage]
    public class PingService : IPingService
    {
        private readonly IAppSettings appSettings;
        private const string AcceptHeaderApplicationJson = "application/json";
        private readonly string authenticationKeyName = "X-DriverApiKey";

        public PingService(IAppSettings appSettings)
        {
            this.appSettings = appSettings;
        }

        public async Task<PingResponse> PingServerAsync()
        {
            // The null-conditional steps let a missing settings object or a missing token produce
            // AuthenticationError without sending any request.
            var token = appSettings?.APIToken?.ToString();
            var pingResponse = new PingResponse();

            if (string.IsNullOrWhiteSpace(token))
            {
            
                pingResponse.responseStatus = PingResponses.AuthenticationError;
                return pingResponse;
            }

            try
            {
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(appSettings.ApiUrl);
                    client.Timeout = TimeSpan.FromSeconds(10);
                    client.DefaultRequestHeaders.Add(authenticationKeyName, token);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(MediaTypeWithQualityHeaderValue.Parse(AcceptHeaderApplicationJson));

                    // A 401 maps to AuthenticationError, and any other non-2xx status maps to
                    // ServerNotReachable. So a server that answers with, say, 500 is reported the
                    // same as one that cannot be reached.
                    using (var response = await client.GetAsync("api/ping"))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            if (response.StatusCode == HttpStatusCode.Unauthorized)
                            {
                                pingResponse.responseStatus = PingResponses.AuthenticationError;
                                pingResponse.versionInfo = string.Empty;
                                return pingResponse;
                            }

                            pingResponse.responseStatus = PingResponses.ServerNotReachable;
                            pingResponse.versionInfo = string.Empty;
                            return pingResponse;
                        }

                        pingResponse.responseStatus = PingResponses.GoodResponse;
                        // On success the raw response body is returned as versionInfo without
                        // parsing.
                        pingResponse.versionInfo = await response.Content.ReadAsStringAsync();
                        return pingResponse;
                    }
                }
            }
            catch (Exception) { }
            // Any exception, including a timeout or a bad ApiUrl, is swallowed and ends here as
            // ServerNotReachable.
            pingResponse.responseStatus = PingResponses.ServerNotReachable;
            pingResponse.versionInfo = string.Empty;
            return pingResponse;
        }
    }
}
