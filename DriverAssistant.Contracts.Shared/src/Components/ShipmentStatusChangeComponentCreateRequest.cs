/*
 * Create payload for a shipment status change component; it carries only the fields shared by
 * every create request.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class ShipmentStatusChangeComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        public string PostCompletedMessage { get; set; }

        /// <summary>
        /// Preset to ShipmentStatusChange so callers can omit it.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.ShipmentStatusChange;
    }
}
