/*
 * Input for creating one stop: address with length limits, stop type, opening window and a list of
 * component create requests of any type implementing ILoadStopComponent.
 */
using DriverAssistant.Contracts.Shared.Components;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared
{
    public class LoadStopCreateRequest
    {
        public string ContactName { get; set; }

        public string DestinationName { get; set; }

        public string StopReferenceId { get; set; }

        [Required]
        public string StreetAddress { get; set; }

        public string StreetAddress2 { get; set; }

        public string StreetAddress3 { get; set; }

        /// <summary>
        /// MaxLength caps character counts: City 128, State 64, ZipCode 16, Country 64; longer
        /// values fail validation.
        /// </summary>
        [Required]
        [MaxLength(128)]
        public string City { get; set; }

        [Required]
        [MaxLength(64)]
        public string State { get; set; }

        [Required]
        [MaxLength(16)]
        public string ZipCode { get; set; }

        [Required]
        [MaxLength(64)]
        public string Country { get; set; }

        [Required]
        public StopType StopType { get; set; }

        [Required]
        public DateTimeOffset OpenDateTime { get; set; }

        /// <summary>
        /// Optional end of the window; nothing here checks that it follows OpenDateTime.
        /// </summary>
        public DateTimeOffset? CloseDateTime { get; set; }

        /// <summary>
        /// Starts empty, so omitting it gives a stop with no components rather than null.
        /// </summary>
        public List<ILoadStopComponent> Components { get; set; } = new List<ILoadStopComponent>();
    }
}
