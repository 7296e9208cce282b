/*
 * Two-choice confirmation: texts for each choice, optional messages after each, and a nullable
 * Result.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class ConfirmationComponent : BaseComponent
    {
        [Required]
        public string AffirmativeText { get; set; }

        public string AffirmationPostSelectionMessage { get; set; }

        [Required]
        public string NegativeText { get; set; }

        public string NegativePostSelectionMessage { get; set; }

        /// <summary>
        /// Nullable, so a missing answer stays distinct from false.
        /// </summary>
        public bool? Result { get; set; }
    }
}
