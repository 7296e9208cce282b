/*
 * Result holding one reference number string; null, empty or whitespace fails [Required].
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class ReferenceNumberComponent : BaseComponent
    {
        [Required]
        public string ReferenceNumber { get; set; }
    }
}
