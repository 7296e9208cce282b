using System;

namespace DriverAssistant.Contracts.Shared.WebHooks
{
    /// <summary>
    /// Payload sent out when a driver's position is reported for a stop.
    /// </summary>
    public class LocationUpdateWebHookModel
    {
        /// <summary>
        /// The GPS Latitude of the updated driver location
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// The GPS Longitude of the updated driver location
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// The unique load id provided at the time of the load creation
        /// </summary>
        public string StopReferenceId { get; set; }

        /// <summary>
        /// The UTC timestamp in which the location was obtained by the driver
        /// </summary>
        public DateTime TimestampUtc { get; set; }
    }
}
