using System;
using DriverAssistant.Contracts.Shared;
using SQLite;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// A load: the group of stops offered to or taken by the driver. Dirty marks a status change
    /// not yet uploaded.
    /// </summary>
    public class LoadStopGroup
    {
        [PrimaryKey]
        public int LoadStopGroupId { get; set; }

        public Guid StopGroupId { get; set; }

        public int CompanyId { get; set; }

        public int DriverId { get; set; }

        public LoadStopStatus LoadStopGroupStatus { get; set; }

        public string Description { get; set; }

        public int? OfferAmount { get; set; }

        public DateTimeOffset? CompletedDateTimeOffset { get; set; }

        public DateTimeOffset CreatedDateTimeOffset { get; set; }

        public DateTimeOffset UpdatedDateTimeOffset { get; set; }

        public bool Dirty { get; set; }
    }
}
