using DriverAssistant.Contracts.Shared.Components;
using System;

namespace DriverAssistant.Contracts.Shared.WebHooks
{
    /// <summary>
    /// Payload sent out when a driver updates or completes a component.
    /// </summary>
    public class ComponentUpdateWebHookModel
    {
        /// <summary>
        /// The type of component that was updated/completed
        /// </summary>
        public ComponentType ComponentType { get; set; }

        /// <summary>
        /// The unique load id provided at the time of the load creation
        /// </summary>
        public string StopReferenceId { get; set; }

        /// <summary>
        /// The result of the component
        /// </summary>
        public dynamic Result { get; set; }

        /// <summary>
        /// The UTC timestamp in which the component was updated/completed
        /// </summary>
        public DateTime TimestampUtc { get; set; }
    }
}
