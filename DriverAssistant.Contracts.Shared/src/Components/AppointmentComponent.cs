/*
 * Appointment result with contact details; AppointmentDateTime is nullable, so it may be absent.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class AppointmentComponent : BaseComponent
    {
        [Required]
        public string PhoneNumber { get; set; }

        [Required]
        public string ContactName { get; set; }

        /// <summary>
        /// [Required] on a bool never fails; an unset value is false.
        /// </summary>
        [Required]
        public bool RequestTimeFromDriver { get; set; }

        public DateTimeOffset? AppointmentDateTime { get; set; }
    }
}
