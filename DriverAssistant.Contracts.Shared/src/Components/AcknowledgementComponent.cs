/*
 * Acknowledgement result; a null Result stays distinct from false.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public class AcknowledgementComponent : BaseComponent
    {
        public bool? Result { get; set; }
    }
}
