/*
 * Holds a required whole-minute interval, IntervalMinutes, for a temperature component.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class TemperatureComponent : BaseComponent
    {
        [Required]
        public int IntervalMinutes { get; set; }
    }
}
