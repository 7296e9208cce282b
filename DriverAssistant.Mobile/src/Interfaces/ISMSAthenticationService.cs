/*
 * SMS sign-in contract: RequestAuthenticationCode asks for a code for a phone number and device
 * type, and Authenticate submits the received code, reporting through the given events.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;
    using DriverAssistant.Contracts.Shared;
    using DriverAssistant.Mobile.EventModels;

    public interface ISMSAthenticationService
    {
        Task Authenticate(string smscode, SMSAthenticationServiceEvents events);

        Task RequestAuthenticationCode(string PhoneNumber, DriverDeviceType DeviceType);
    }
}
