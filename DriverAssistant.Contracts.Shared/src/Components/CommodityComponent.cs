/*
 * Commodity result: a list of CommodityItem entries and an Editable flag defaulting to false.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class CommodityComponent : BaseComponent
    {
        [Required]
        public bool Editable { get; set; } = false;

        public List<CommodityItem> Commodities { get; set; }
    }
}
