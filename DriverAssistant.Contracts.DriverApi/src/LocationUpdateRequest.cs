/*
 * Reports a latitude and longitude position together with the timestamp of the update.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.DriverApi
{
    public class LocationUpdateRequest
    {
        [Required]
        public double Latitude { get; set; }
        [Required]
        public double Longitude { get; set; }
        [Required]
        public DateTimeOffset UpdateTimestamp { get; set; }
    }
}
