/*
 * Reports a stop status for the item with the given Id, stamped with the time given in Timestamp.
 */
using DriverAssistant.Contracts.Shared;
using System;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.DriverApi
{
    public class LoadStatusRequest
    {
        [Required]
        public int Id { get; set; }
        [Required]
        public LoadStopStatus Status { get; set; }
        [Required]
        public DateTimeOffset Timestamp { get; set; }
    }
}
