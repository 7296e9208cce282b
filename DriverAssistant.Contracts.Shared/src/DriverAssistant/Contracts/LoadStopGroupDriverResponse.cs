/*
 * Group of stops sent to a driver, with ids, an optional offer, group status and the stops
 * themselves.
 */
using DriverAssistant.Contracts.Shared;
using System;
using System.Collections.Generic;

namespace DriverAssistant.Contracts
{
    public class LoadStopGroupDriverResponse
    {
        public int LoadStopGroupId { get; set; }

        /// <summary>
        /// A Guid group id alongside the int LoadStopGroupId; LoadStopResponse carries the same
        /// kind of Guid as StopGroupId.
        /// </summary>
        public Guid StopGroupId { get; set; }

        public int CompanyId { get; set; }

        public int DriverId { get; set; }

        public int? Offer { get; set; }

        /// <summary>
        /// Starts at TenderPending unless set.
        /// </summary>
        public LoadStopStatus LoadStopGroupStatus { get; set; } = LoadStopStatus.TenderPending;

        public string Description { get; set; }

        public DateTimeOffset? CompletedDateTime { get; set; }

        public DateTimeOffset UpdatedDateTime { get; set; }

        public DateTimeOffset CreatedDateTime { get; set; }

        public IEnumerable<LoadStopDriverResponse> LoadStops { get; set; }
    }
}
