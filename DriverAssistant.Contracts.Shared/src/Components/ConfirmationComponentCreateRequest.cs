/*
 * Create payload for a confirmation component, mirroring ConfirmationComponent's texts and
 * messages but without Result.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class ConfirmationComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Both choice texts are [Required], so null, empty or whitespace-only text is rejected.
        /// </summary>
        [Required]
        public string AffirmativeText { get; set; }

        [Required]
        public string NegativeText { get; set; }

        /// <summary>
        /// Optional per-choice messages; PostCompletedMessage below is separate from them.
        /// </summary>
        public string AffirmationPostSelectionMessage { get; set; }

        public string NegativePostSelectionMessage { get; set; }

        public string PostCompletedMessage { get; set; }

        /// <summary>
        /// Preset to Confirmation.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.Confirmation;
    }
}
