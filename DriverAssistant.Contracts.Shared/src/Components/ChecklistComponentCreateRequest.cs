/*
 * Create payload for a checklist component, supplying the Items whose subset later fills
 * ChecklistComponent.Result.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class ChecklistComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Nullable, so omitting it leaves no count set; no range check is applied here.
        /// </summary>
        public int? RequiredSelectionCount { get; set; }

        public string PostCompletedMessage { get; set; }

        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.Checklist;

        /// <summary>
        /// Starts as an empty list, so [Required] passes when no items are sent; only an explicit
        /// null fails.
        /// </summary>
        [Required]
        public List<string> Items { get; set; } = new List<string>();
    }
}
