using System.Net;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// Result of a server call: whether it succeeded, the HTTP status and the body read as T.
    /// </summary>
    public class RestResponse<T>
    {
        public bool IsSuccess { get; set; }

        public HttpStatusCode HttpStatusCode { get; set; }

        public T Model { get; set; }
    }
}
