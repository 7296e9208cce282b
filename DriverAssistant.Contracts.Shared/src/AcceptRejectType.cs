/*
 * Accept or reject choice, each with an always-from-company variant.
 */
namespace DriverAssistant.Contracts.Shared
{
    public enum AcceptRejectType
    {
        Accept = 0,
        
        AcceptAlwaysFromCompany = 1,
        
        Reject = 2,

        RejectAlwaysFromCompany = 3
    }
}
