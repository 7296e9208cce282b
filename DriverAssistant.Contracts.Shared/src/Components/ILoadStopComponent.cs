/*
 * Members every stop component exposes: stage, type, sequence number and title are marked
 * Required, while Description and PostCompletedMessage are optional text.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public interface ILoadStopComponent
    {
        [Required]
        ComponentStageType ComponentStageType { get; set; }

        [Required]
        ComponentType ComponentType { get; set; }

        [Required]
        int SequenceNumber { get; set; }

        [Required]
        string Title { get; set; }

        string Description { get; set; }
        
        string PostCompletedMessage { get; set; }
    }
}
