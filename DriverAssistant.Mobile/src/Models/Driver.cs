using System;
using DriverAssistant.Contracts.Shared;
using SQLite;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// The logged-in driver (one row); its DriverApiToken is the key sent with every server call.
    /// Dirty marks profile changes not yet uploaded.
    /// </summary>
    public class Driver
    {
        [PrimaryKey]
        public int DriverId { get; set; }

        public Guid DriverApiToken { get; set; }

        public string DriverPushNotificationToken { get; set; }

        public DriverDeviceType DeviceType { get; set; }

        public DateTimeOffset CreatedDateTimeOffset { get; set; }

        public DateTimeOffset? LastContactDateTime { get; set; }

        public DriverStatus DriverStatus { get; set; }

        public string DOTNumber { get; set; }

        public string DriverPhoneNumber { get; set; }

        public string DriversLicenseNumber { get; set; }

        public string DriversLicenseState { get; set; }

        public bool Dirty { get; set; }
    }
}
