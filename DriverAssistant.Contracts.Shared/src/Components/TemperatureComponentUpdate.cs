/*
 * Update payload adding an integer Temperature to the base completion fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class TemperatureComponentUpdate : BaseComponentUpdateRequest
    {
        [Required]
        public int Temperature { get; set; }
    }
}
