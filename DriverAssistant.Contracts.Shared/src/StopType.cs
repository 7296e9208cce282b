/*
 * Byte-backed stop kind: pickup, dropoff, both, or waypoint.
 */
namespace DriverAssistant.Contracts.Shared
{
    public enum StopType : byte
    {
        Pickup = 0,

        Dropoff = 1,

        Both = 2,

        Waypoint = 3
    }
}
