/*
 * Delivery channel for driver messages, either SMS or PUSH.
 */
namespace DriverAssistant.Contracts.Shared
{
    public enum DriverMessageType
    {
        SMS = 0,
        
        PUSH = 1
    }
}
