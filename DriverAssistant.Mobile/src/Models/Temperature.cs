using System;
using SQLite;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// A temperature reading entered by the driver. ServerReceivedDateTime (UTC) is the stored
    /// column, null until the server took the reading; ServerReceivedDateTimeOffset reads and
    /// writes the same instant.
    /// </summary>
    public class Temperature
    {
        [PrimaryKey, AutoIncrement]
        public int TemperatureId { get; set; }

        public int Temp { get; set; }

        public DateTimeOffset CompletedDateTimeOffset { get; set; }

        public DateTime? ServerReceivedDateTime { get; set; }

        [Ignore]
        public DateTimeOffset? ServerReceivedDateTimeOffset
        {
            get => ServerReceivedDateTime.HasValue ? new DateTimeOffset(DateTime.SpecifyKind(ServerReceivedDateTime.Value, DateTimeKind.Utc)) : (DateTimeOffset?)null;
            set => ServerReceivedDateTime = value?.UtcDateTime;
        }
    }
}
