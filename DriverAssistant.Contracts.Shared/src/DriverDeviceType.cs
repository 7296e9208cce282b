/*
 * Byte-backed device platform; iOS and IOS share the value 1.
 */
namespace DriverAssistant.Contracts.Shared
{
    public enum DriverDeviceType : byte
    {
        Android = 0,

        IOS = 1,

        iOS = IOS
    }
}
