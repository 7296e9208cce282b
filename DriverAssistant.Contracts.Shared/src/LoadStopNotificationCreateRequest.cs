/*
 * Who to notify and on which trigger; email and phone are optional, but their format is checked
 * when present.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared
{
    public class LoadStopNotificationCreateRequest
    {
        public string RecipientName { get; set; }

        [EmailAddress]
        public string RecipientEmail { get; set; }

        /// <summary>
        /// Phone text is limited to 24 characters.
        /// </summary>
        [Phone]
        [MaxLength(24)]
        public string RecipientPhoneNumber { get; set; }

        [Required]
        public NotificationTriggerType NotificationTrigger { get; set; }
    }
}
