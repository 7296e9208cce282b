/*
 * Selects the HTTP verb passed to IHttpDataHelper.SendDataAsync; only POST and PUT are listed.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    public enum HttpCodes
    {
        POST, PUT
    }
}
