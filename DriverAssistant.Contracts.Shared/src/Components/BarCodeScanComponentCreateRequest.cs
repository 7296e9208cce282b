/*
 * Create payload for a bar code scan component; it has only the fields shared by every create
 * request here.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class BarCodeScanComponentCreateRequest
    : ILoadStopComponent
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
        /// Preset to BarCodeScan so callers can omit it.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.BarCodeScan;
    }
}
