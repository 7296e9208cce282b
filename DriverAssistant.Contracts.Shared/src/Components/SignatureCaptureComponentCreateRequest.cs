/*
 * Create payload for a signature capture component, choosing the SignatureType alongside the
 * shared fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class SignatureCaptureComponentCreateRequest
    : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Same field as on SignatureCaptureComponent; an omitted value binds to the enum's 0
        /// value.
        /// </summary>
        [Required]
        public SignatureType SignatureType { get; set; }

        public string PostCompletedMessage { get; set; }

        /// <summary>
        /// Preset to SignatureCapture.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.SignatureCapture;
    }
}
