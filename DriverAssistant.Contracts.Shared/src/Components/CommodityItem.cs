/*
 * One commodity line: handling type and count, title, action and an optional weight with unit,
 * plus an EditType marker starting at Original.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class CommodityItem
    {
        [Required]
        public string HandlingType { get; set; }

        [Required]
        public int HandlingQuantity { get; set; }

        [Required]
        public string Title { get; set; }

        [Required]
        public string Action { get; set; }

        /// <summary>
        /// Non-nullable, so an omitted weight reads as 0.
        /// </summary>
        public double Weight { get; set; }

        public WeightType? WeightType { get; set; }

        public EditType Edited { get; set; } = EditType.Original;
    }
}
