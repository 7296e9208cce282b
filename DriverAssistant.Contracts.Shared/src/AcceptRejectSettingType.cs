/*
 * Byte-sized setting to always accept or always reject from a company, or None.
 */
namespace DriverAssistant.Contracts.Shared
{
    public enum AcceptRejectSettingType : byte
    {
        None = 0,

        AcceptAlwaysFromCompany = 1,

        RejectAlwaysFromCompany = 2        
    }
}
