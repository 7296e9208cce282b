using System;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    /// <summary>
    /// This is the general base (required) for submitting a load stop component update
    /// You should inherit from this class and provide the strongly-typed values necessary
    /// to update the load stop component
    /// 
    /// i.e. if it's a signature component, you'd create a new SignatureComponentUpdateRequest
    /// and only include the bytes involved with the signature capture component. This would
    /// inherit this class
    /// </summary>
    public class BaseComponentUpdateRequest
    {
        /// <summary>
        /// Great way to re-enforce client status changes, if they happen to come in after the completed time
        /// </summary>
        [Required]
        public DateTimeOffset CompletedDateTime { get; set; }

        /// <summary>
        /// Used internally by the driver client, Do not set when updating on your own
        /// This is used to hold a JSON object that represents a clients local state on any component
        /// </summary>
        public string ComponentJSON { get; set; }
    }
}
