/*
 * Describes one driver message: its text, creation time, error text, message type and the remote
 * notification type it is sent as.
 */
using DriverAssistant.Contracts.Shared;
using System;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.DriverApi
{
    public class DriverMessageResponse
    {
        /// <summary>
        /// Marks MessageId as the key for tools that read data annotations.
        /// </summary>
        [Key]
        public int MessageId { get; set; }
        public int DriverId { get; set; }
        /// <summary>
        /// Nullable, so a message need not belong to a company.
        /// </summary>
        public int? CompanyId { get; set; }
        public string Message { get; set; }
        public DateTimeOffset CreatedDateTime { get; set; }
        public string MessageError { get; set; }
        public DriverMessageType MessageType { get; set; }
        /// <summary>
        /// Defaults to DriverMessage unless a caller sets another type.
        /// </summary>
        public RemoteNotificationType NotificationType { get; set; } = RemoteNotificationType.DriverMessage;
    }
}
