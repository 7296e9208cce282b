/*
 * Create payload for an accessorials component on a load stop; as an ILoadStopComponent it can sit
 * in a stop's Components list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class AccessorialsComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        /// <summary>
        /// No default here, and [Required] never fails on an enum, so an unset value stays the
        /// enum's 0 value.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; }

        [Required]
        public IEnumerable<string> Accessorials { get; set; }

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        public string PostCompletedMessage { get; set; }
    }
}
