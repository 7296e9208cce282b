/*
 * Submits a short-code token string together with a device type; both are marked Required.
 */
using DriverAssistant.Contracts.Shared;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.DriverApi
{
    public class ShortCodeTokenRequest
    {
        [Required]
        public string ShortCodeToken { get; set; }
        [Required]
        public DriverDeviceType DeviceType { get; set; }
    }
}
