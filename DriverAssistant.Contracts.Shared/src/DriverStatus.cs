/*
 * Byte-backed driver lifecycle states, with Created as zero.
 */
namespace DriverAssistant.Contracts.Shared
{
    public enum DriverStatus : byte
    {
        Created = 0,

        Active = 1,

        Disabled = 2,

        Stale = 3
    }
}
