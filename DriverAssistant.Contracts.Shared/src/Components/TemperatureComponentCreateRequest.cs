/*
 * Create payload for a temperature component, adding the minute interval to the shared fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class TemperatureComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// No range check; zero or negative values pass [Required].
        /// </summary>
        [Required]
        public int IntervalMinutes { get; set; }

        public string PostCompletedMessage { get; set; }

        /// <summary>
        /// Preset to Temperature.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.Temperature;
    }
}
