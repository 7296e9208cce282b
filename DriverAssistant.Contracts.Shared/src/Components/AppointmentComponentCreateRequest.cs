/*
 * Create payload for an appointment component: the shared stop-component fields plus the contact
 * and time fields also found on AppointmentComponent.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class AppointmentComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Preset to Appointment; [Required] never rejects an enum value.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.Appointment;

        [Required]
        public string PhoneNumber { get; set; }

        [Required]
        public string ContactName { get; set; }

        /// <summary>
        /// An omitted bool binds as false, which [Required] accepts.
        /// </summary>
        [Required]
        public bool RequestTimeFromDriver { get; set; }

        public DateTimeOffset? AppointmentDateTime { get; set; }

        public string PostCompletedMessage { get; set; }
    }
}
