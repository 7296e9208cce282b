/*
 * Create payload for a commodity component, carrying the CommodityItem list and the Editable flag
 * that CommodityComponent also holds.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class CommodityComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        /// <summary>
        /// [Required] rejects a null list but lets an empty one through.
        /// </summary>
        [Required]
        public List<CommodityItem> Commodities { get; set; }

        /// <summary>
        /// Unlike CommodityComponent, no default; an omitted value binds as false.
        /// </summary>
        [Required]
        public bool Editable { get; set; }

        public string PostCompletedMessage { get; set; }

        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.Commodity;
    }
}
