/*
 * Capacity result; Result is a nullable CapacityType, so it can be absent.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class CapacityComponent : BaseComponent
    {
        public CapacityType? Result { get; set; }
    }
}
