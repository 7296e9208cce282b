/*
 * Contract for placing a phone call to a number given as a string.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    public interface IPhoneDialer
    {
        void MakePhoneCall(string number);
    }
}
