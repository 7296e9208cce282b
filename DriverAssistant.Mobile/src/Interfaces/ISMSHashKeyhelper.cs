/*
 * Contract that returns the app's hash key as a string.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    public interface ISMSHashKeyhelper
    {
        string GetAppHashKey();
    }
}
