/*
 * Create payload for an image capture component with an optional quality choice.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class ImageCaptureComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        /// <summary>
        /// Preset to ImageCapture.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.ImageCapture;

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Nullable here although ImageCaptureComponent's ImageQualityType is not, so leaving it
        /// out is allowed at creation.
        /// </summary>
        public ImageQualityType? ImageQualityType { get; set; }

        public string PostCompletedMessage { get; set; }
    }
}
