using System;

namespace DriverAssistant.Contracts.Shared.WebHooks
{
    /// <summary>
    /// Payload sent out when a driver accepts or rejects a stop.
    /// </summary>
    public class LoadStopAcceptRejectWebHookModel
    {
        /// <summary>
        /// True if the load stop has been accepted, false if rejected
        /// </summary>
        public bool Accepted { get; set; }

        /// <summary>
        /// The unique load id provided at the time of the load creation
        /// </summary>
        public string StopReferenceId { get; set; }

        /// <summary>
        /// The UTC timestamp of the accepted/rejection
        /// </summary>
        public DateTime TimestampUtc { get; set; }
    }
}
