using System;
using DriverAssistant.Contracts.Shared;
using SQLite;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// One stop of a load. CompletedDateTime (UTC) is the stored column queried for open and
    /// completed stops; CompletedDateTimeOffset reads and writes the same instant. Dirty marks a
    /// local completion not yet uploaded.
    /// </summary>
    public class LoadStop
    {
        [PrimaryKey]
        public int LoadStopId { get; set; }

        public int LoadStopGroupId { get; set; }

        public string StopReferenceId { get; set; }

        public string ContactName { get; set; }

        public string DestinationName { get; set; }

        public string StreetAddress { get; set; }

        public string StreetAddress2 { get; set; }

        public string StreetAddress3 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZipCode { get; set; }

        public string Country { get; set; }

        public StopType StopType { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTimeOffset OpenDateTimeOffset { get; set; }

        public DateTimeOffset? CloseDateTimeOffset { get; set; }

        public DateTimeOffset CreatedDateTimeOffset { get; set; }

        public DateTimeOffset UpdatedDateTimeOffset { get; set; }

        public DateTime? CompletedDateTime { get; set; }

        [Ignore]
        public DateTimeOffset? CompletedDateTimeOffset
        {
            get => CompletedDateTime.HasValue ? new DateTimeOffset(DateTime.SpecifyKind(CompletedDateTime.Value, DateTimeKind.Utc)) : (DateTimeOffset?)null;
            set => CompletedDateTime = value?.UtcDateTime;
        }

        public bool TempReq { get; set; }

        public bool Dirty { get; set; }
    }
}
