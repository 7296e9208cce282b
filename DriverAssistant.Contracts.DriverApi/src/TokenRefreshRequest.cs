/*
 * Supplies a device type and a push notification token; both are marked Required.
 */
using DriverAssistant.Contracts.Shared;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.DriverApi
{
    public class TokenRefreshRequest
    {
        [Required]
        public DriverDeviceType DeviceType { get; set; }
        [Required]
        public string PushNotificationToken { get; set; }
    }
}
