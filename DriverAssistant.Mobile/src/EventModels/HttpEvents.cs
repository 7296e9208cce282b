using System;

namespace DriverAssistant.Mobile.EventModels
{
    public class HttpEvents
    {
        /// <summary>
        /// Receives an error message as text.
        /// </summary>
        public Action<string> OnError;

        /// <summary>
        /// Called when the access to the api is denied for any reason
        /// </summary>
        public Action OnAccessDenied;

        /// <summary>
        /// Raised when a request cannot be sent because no network is available.
        /// </summary>
        public Action NoNetworkEvent;
    }

    /// <summary>
    /// Adds a success callback to the shared error, denial and network callbacks.
    /// </summary>
    public class SMSAthenticationServiceEvents : HttpEvents
    {
        /// <summary>
        /// This is required to execute a callback when the http service requests are authenticated
        /// </summary>
        public Action OnAccessGranted;
    }
}
