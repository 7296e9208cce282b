using System;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// A span of time from Start to End.
    /// </summary>
    public class DateRange
    {
        public DateTimeOffset Start { get; set; }

        public DateTimeOffset End { get; set; }
    }
}
