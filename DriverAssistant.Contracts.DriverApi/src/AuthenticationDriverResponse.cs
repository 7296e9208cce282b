/*
 * Describes a driver as returned by authentication: id, phone number, API and push tokens, device
 * type, creation and last contact times, status, and license and DOT details.
 */
using DriverAssistant.Contracts.Shared;
using System;

namespace DriverAssistant.Contracts.DriverApi
{
    public class AuthenticationDriverResponse
    {
        public int DriverId { get; set; }
        public string DriverPhoneNumber { get; set; }
        /// <summary>
        /// Nullable, so a response may carry no API token at all.
        /// </summary>
        public Guid? DriverApiToken { get; set; }
        public string DriverPushNotificationToken { get; set; }
        public DriverDeviceType DeviceType { get; set; }
        public DateTimeOffset CreatedDateTime { get; set; }
        /// <summary>
        /// Nullable, unlike CreatedDateTime, so a driver can be returned without any contact time.
        /// </summary>
        public DateTimeOffset? LastContactDateTime { get; set; }
        public DriverStatus DriverStatus { get; set; }
        public string DriversLicenseNumber { get; set; }
        public string DriversLicenseState { get; set; }
        public string DOTNumber { get; set; }
    }
}
