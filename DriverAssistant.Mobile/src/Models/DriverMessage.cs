using System;
using DriverAssistant.Contracts.Shared;
using SQLite;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// A message from a company to the driver. UpdatedDateTime (UTC) is the stored column;
    /// UpdatedDateTimeOffset reads and writes the same instant.
    /// </summary>
    public class DriverMessage
    {
        [PrimaryKey]
        public int MessageId { get; set; }

        public int? CompanyId { get; set; }

        public string Message { get; set; }

        public DriverMessageStatus MessageStatus { get; set; }

        public DateTimeOffset CreatedDateTimeOffset { get; set; }

        public DateTime UpdatedDateTime { get; set; }

        [Ignore]
        public DateTimeOffset UpdatedDateTimeOffset
        {
            get => new DateTimeOffset(DateTime.SpecifyKind(UpdatedDateTime, DateTimeKind.Utc));
            set => UpdatedDateTime = value.UtcDateTime;
        }
    }
}
