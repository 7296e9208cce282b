/*
 * Shipment status change result as a single nullable string.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public class ShipmentStatusChangeComponent : BaseComponent
    {
        public string Result { get; set; }
    }
}
