/*
 * Requests a first short-code token for a phone number and device type, with an optional Android
 * hash.
 */
using DriverAssistant.Contracts.Shared;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.DriverApi
{
    public class FirstShortCodeTokenRequest
    {
        /// <summary>
        /// MinLength counts characters, so dashes or spaces in the number count toward the 10.
        /// </summary>
        [Required, Phone, MinLength(10)]
        public string PhoneNumber { get; set; }
        [Required]
        public DriverDeviceType DeviceType { get; set; }
        public string AndroidHash { get; set; }
    }
}
