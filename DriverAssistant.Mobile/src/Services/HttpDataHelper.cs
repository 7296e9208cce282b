/*
 * Sends authenticated JSON GET, POST and PUT requests to the configured API and wraps each outcome
 * in a RestResponse. Each instance builds one HttpClient with the settings' base address, a
 * 15-second timeout and a JSON Accept header. Every request carries the settings' API token in a
 * custom header. The public send methods first check settings.InternetAvailable, then send the
 * request and pass the response to DeserializeResponseAsync, which produces a typed model or
 * reports failure through the caller's HttpEvents callbacks. Exceptions from sending or
 * deserializing are caught and reported through OnError instead of thrown, so callers must check
 * IsSuccess.
 */
using DriverAssistant.Mobile.EventModels;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.Services
{
    public class HttpDataHelper : IHttpDataHelper
    {
        private readonly IAppSettings settings;
        /// <summary>
        /// Every request made through this instance uses this client, and relative uris passed to
        /// the send methods resolve against its BaseAddress.
        /// </summary>
        private readonly HttpClient httpClient;
        private const string AcceptHeaderApplicationJson = "application/json";
        /// <summary>
        /// Header that carries settings.APIToken. On POST and PUT it is added to the content
        /// headers, and on GET to the request headers.
        /// </summary>
        private readonly string authenticationKeyName = "X-DriverApiKey";

        public HttpDataHelper(IAppSettings settings)
        {
            this.settings = settings;
            httpClient = new HttpClient(new HttpClientHandler
            {
            })
            {
                // The Uri constructor throws here if settings.ApiUrl is null or not an absolute
                // URI, so a bad URL fails at construction instead of at the first request.
                BaseAddress = new Uri(settings.ApiUrl),
                Timeout = TimeSpan.FromSeconds(15)
            };
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(MediaTypeWithQualityHeaderValue.Parse(AcceptHeaderApplicationJson));
        }

        /// <summary>
        /// POST and PUT share one path in SendDataAsync and differ only in the HttpCodes value
        /// passed.
        /// </summary>
        public Task<RestResponse<T>> PostDataAsync<T>(HttpEvents events, object content, string uri, TimeSpan? timeout = null) where T : class => SendDataAsync<T>(HttpCodes.POST, events, content, uri, timeout);
        public Task<RestResponse<T>> PutDataAsync<T>(HttpEvents events, object content, string uri, TimeSpan? timeout = null) where T : class => SendDataAsync<T>(HttpCodes.PUT, events, content, uri, timeout);

        /// <summary>
        /// There are three outcomes. Any 2xx status deserializes the body into T and sets
        /// IsSuccess, a 401 invokes OnAccessDenied, and every other status invokes OnError with the
        /// status code. Only the success case fills Model. A body of JSON null, for example, gives
        /// IsSuccess true with a null Model.
        /// </summary>
        private async Task<RestResponse<T>> DeserializeResponseAsync<T>(HttpResponseMessage response, HttpEvents events)
        {
            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();
                var model = JsonConvert.DeserializeObject<T>(responseString);
                return new RestResponse<T> { IsSuccess = true, HttpStatusCode = response.StatusCode, Model = model };
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                events?.OnAccessDenied?.Invoke();
                return new RestResponse<T> { HttpStatusCode = HttpStatusCode.Unauthorized, IsSuccess = false };
            }

            events?.OnError?.Invoke($"An error occured on the server. StatusCode: {response.StatusCode} returned");
            await response.Content.ReadAsStringAsync();
            return new RestResponse<T> { HttpStatusCode = response.StatusCode, IsSuccess = false };
        }

        public async Task<RestResponse<T>> SendDataAsync<T>(HttpCodes httpCode, HttpEvents events, object content, string uri, TimeSpan? timeout = null) where T : class
        {
            // With no connection nothing is sent. The result has IsSuccess false but
            // HttpStatusCode OK, so callers must test IsSuccess, not the status code, to detect
            // failure.
            if (!settings.InternetAvailable)
            {
                events?.NoNetworkEvent?.Invoke();
                return new RestResponse<T> { HttpStatusCode = HttpStatusCode.OK, IsSuccess = false };
            }

            try
            {
                // Any HttpCodes value other than POST, not only PUT, goes to the PUT branch.
                if (httpCode == HttpCodes.POST)
                {
                    // Content the caller has already built as HttpContent is sent as is, with only
                    // the token header added. Any other object is serialized to JSON first.
                    if (content is HttpContent httpContent)
                    {
                        // APIToken is a nullable value, and if it is empty, .Value throws
                        // InvalidOperationException, which the general catch below turns into an
                        // OnError message.
                        httpContent.Headers.Add(authenticationKeyName, settings.APIToken!.Value.ToString());
                        using (var response = await httpClient.PostAsync(uri, httpContent))
                        {
                            return await this.DeserializeResponseAsync<T>(response, events);
                        }
                    }

                    // Passing null content serializes to the text null, which is still sent as the
                    // JSON body.
                    var json = JsonConvert.SerializeObject(content);
                    var jsonContent = new StringContent(json, System.Text.Encoding.UTF8, AcceptHeaderApplicationJson);
                    jsonContent.Headers.Add(authenticationKeyName, settings.APIToken!.Value.ToString());
                    using (var response = await httpClient.PostAsync(uri, jsonContent))
                    {
                        return await this.DeserializeResponseAsync<T>(response, events);
                    }
                }
                else
                {
                    if (content is HttpContent httpContent)
                    {
                        httpContent.Headers.Add(authenticationKeyName, settings.APIToken!.Value.ToString());
                        using (var response = await httpClient.PutAsync(uri, httpContent))
                        {
                            return await this.DeserializeResponseAsync<T>(response, events);
                        }
                    }

                    var json = JsonConvert.SerializeObject(content);
                    var jsonContent = new StringContent(json, System.Text.Encoding.UTF8, AcceptHeaderApplicationJson);
                    jsonContent.Headers.Add(authenticationKeyName, settings.APIToken!.Value.ToString());
                    using (var response = await httpClient.PutAsync(uri, jsonContent))
                    {
                        return await this.DeserializeResponseAsync<T>(response, events);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // HttpClient reports its 15-second timeout as an OperationCanceledException, so
                // this handler catches timeouts before the general one does.
                events?.OnError?.Invoke($"The authentication connection timed out. Please try again later.");
            }
            catch (Exception e)
            {
                events?.OnError?.Invoke($"An error has occured: " + e.Message);
            }
            // This line is reached only after an exception, and like the no-network case it
            // reports IsSuccess false with status OK.
            return new RestResponse<T> { HttpStatusCode = HttpStatusCode.OK, IsSuccess = false };
        }

        /// <summary>
        /// Same flow as SendDataAsync, but the token goes on the HttpRequestMessage headers because
        /// a GET has no content to carry it.
        /// </summary>
        public async Task<RestResponse<T>> GetDataAsync<T>(HttpEvents events, string uri, TimeSpan? timeout = null) where T : class
        {
            if (!settings.InternetAvailable)
            {
                events?.NoNetworkEvent?.Invoke();
                return new RestResponse<T> { HttpStatusCode = HttpStatusCode.OK, IsSuccess = false };
            }

            try
            {
                using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, uri))
                {
                    requestMessage.Headers.Add(authenticationKeyName, settings.APIToken!.Value.ToString());
                    using (var response = await httpClient.SendAsync(requestMessage))
                    {
                        return await this.DeserializeResponseAsync<T>(response, events);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                events?.OnError?.Invoke($"The authentication connection timed out. Please try again later.");
            }
            catch (Exception e)
            {
                events?.OnError?.Invoke($"An error has occured: " + e.Message);
            }
            return new RestResponse<T> { HttpStatusCode = HttpStatusCode.OK, IsSuccess = false };
        }
    }
}
