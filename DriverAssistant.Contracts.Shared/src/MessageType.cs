/*
 * Outbound message channel, with Email as zero and SMS as one.
 */
namespace DriverAssistant.Contracts.Shared
{
    public enum MessageType
    {
        Email = 0,

        SMS = 1
    }
}
