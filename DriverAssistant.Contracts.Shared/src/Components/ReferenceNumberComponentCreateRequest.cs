/*
 * Create payload for a reference number component; the number is given at creation along with the
 * shared fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class ReferenceNumberComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        [Required]
        public string Title { get; set; }

        /// <summary>
        /// Must be non-empty text; [Required] rejects whitespace-only strings too.
        /// </summary>
        [Required]
        public string ReferenceNumber { get; set; }

        public string Description { get; set; }

        public string PostCompletedMessage { get; set; }

        /// <summary>
        /// Preset to ReferenceNumber.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.ReferenceNumber;
    }
}
