/*
 * Request to create a text field stop component; it adds a ValidationType to the shared component
 * members.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class TextFieldComponentCreateRequest : ILoadStopComponent
    {
        
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        /// <summary>
        /// Preset to TextField so callers need not set it; Required never fails here, because an
        /// enum property cannot be null.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.TextField;
        
        [Required]
        public int SequenceNumber { get; set; }

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        [Required]
        public ValidationType ValidationType { get; set; }
        
        public string PostCompletedMessage { get; set; }
    }
}
