using DriverAssistant.Contracts.Shared.Components;
using System;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared
{
    /// <summary>
    /// Shared fields of every stop component. It is abstract, so a concrete subtype is needed to
    /// hold data.
    /// </summary>
    public abstract class LoadStopComponent : ILoadStopComponent
    {
        /// <summary>
        /// Internal Server Only
        /// </summary>
        [Key]
        public int LoadStopComponentId { get; set; }

        /// <summary>
        /// Internal Server Only - Do not set, this is set by the parent
        /// </summary>
        [Required]
        public int LoadStopId { get; set; }

        /// <summary>
        /// Required on value-type properties never fails, because the default is always present; a
        /// value left unset passes as the enum's zero member.
        /// </summary>
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public ComponentType ComponentType { get; set; }

        /// <summary>
        /// Used to sort components keeping them in order
        /// Components with the same should keep their relative order
        /// but coming before or after other components
        /// </summary>
        [Required]
        public int SequenceNumber { get; set; }

        /// <summary>
        /// Internal Server Only - Do not set
        /// </summary>
        public DateTimeOffset CreatedDateTime { get; set; }

        /// <summary>
        /// Internal Server Only - Do not set
        /// </summary>
        public DateTimeOffset? ServerReceivedDateTime { get; set; }

        /// <summary>
        /// Internal Server Only - Do not set
        /// </summary>
        public DateTimeOffset? ClientCompletedDateTime { get; set; }

        public string PostCompletedMessage { get; set; }

        [Required]
        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Used internally by the server, Do not set when creating on your own
        /// This is used to hold a JSON object that represents data on the server about this component
        /// i.e. server component lookup references, or extra server only data
        /// </summary>
        public string ComponentJSON { get; set; }
    }
}
