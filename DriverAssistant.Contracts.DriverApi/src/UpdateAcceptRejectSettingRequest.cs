/*
 * Sets the accept/reject setting type for one company, identified by its id.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.DriverApi
{
    public class UpdateAcceptRejectSettingRequest
    {
        [Required]
        public int CompanyId { get; set; }
        /// <summary>
        /// Qualified with Shared because this file has no using directive for that namespace.
        /// </summary>
        [Required]
        public Shared.AcceptRejectSettingType AcceptRejectSettingType { get; set; }
    }
}
