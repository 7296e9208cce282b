using System;
using SQLite;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// A position of the driver kept until it is sent to the server; ids are given locally.
    /// </summary>
    public class DriverLocation
    {
        [PrimaryKey, AutoIncrement]
        public int DriverLocationId { get; set; }

        public DateTimeOffset CreatedDateTimeOffset { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
