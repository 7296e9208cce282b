/*
 * Message read state, with New as zero and Read as one.
 */
namespace DriverAssistant.Contracts.Shared
{
    public enum DriverMessageStatus
    {
        New = 0,

        Read = 1
    }
}
