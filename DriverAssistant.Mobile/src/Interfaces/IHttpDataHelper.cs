/*
 * HTTP helper contract: each method sends to a uri and wraps the reply in RestResponse<T>,
 * reporting access-denied and error cases through HttpEvents callbacks. SendDataAsync takes the
 * verb as an HttpCodes value, while the Post and Put methods fix it. T must be a reference type,
 * and TemperatureServerSync passes string with a relative uri.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System;
    using System.Threading.Tasks;
    using DriverAssistant.Mobile.EventModels;
    using DriverAssistant.Mobile.Models;

    public interface IHttpDataHelper
    {
        Task<RestResponse<T>> SendDataAsync<T>(HttpCodes httpCode, HttpEvents events, object content, string uri, TimeSpan? timeout = null)
            where T : class;

        Task<RestResponse<T>> PostDataAsync<T>(HttpEvents events, object content, string uri, TimeSpan? timeout = null)
            where T : class;

        Task<RestResponse<T>> PutDataAsync<T>(HttpEvents events, object content, string uri, TimeSpan? timeout = null)
            where T : class;

        Task<RestResponse<T>> GetDataAsync<T>(HttpEvents events, string uri, TimeSpan? timeout = null)
            where T : class;
    }
}
