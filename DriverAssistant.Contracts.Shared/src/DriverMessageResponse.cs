/*
 * Message record for a driver with type, text, optional error text and notification type.
 */
using System;

namespace DriverAssistant.Contracts.Shared
{
    public class DriverMessageResponse
    {
        public int DriverId { get; set; }

        public int? CompanyId { get; set; }

        public DriverMessageType MessageType { get; set; }

        public string Message { get; set; }

        public int DriverMessageId { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// General by default.
        /// </summary>
        public RemoteNotificationType NotificationType { get; set; } = RemoteNotificationType.General;

        /// <summary>
        /// Set from DateTimeOffset.Now at construction, so it carries the local offset.
        /// </summary>
        public DateTimeOffset CreatedDateTime { get; set; } = DateTimeOffset.Now;
    }
}
