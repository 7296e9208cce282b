/*
 * Holds the device push token as a readable and writable string.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    public interface IPushToken
    {
        string Token { get; set; }
    }
}
