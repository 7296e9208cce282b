using System;

namespace DriverAssistant.Contracts.Shared.WebHooks
{
    /// <summary>
    /// Payload sent out when a stop's status changes.
    /// </summary>
    public class LoadStopStatusChangeWebHookModel
    {
        /// <summary>
        /// The unique load id provided at the time of the load creation
        /// </summary>
        public string StopReferenceId { get; set; }

        /// <summary>
        /// The new status of the load
        /// </summary>
        public LoadStopStatus NewStatus { get; set; }

        /// <summary>
        /// The UTC timestamp in which the status was changed
        /// </summary>
        public DateTime TimestampUtc { get; set; }
    }
}
