/*
 * Ping outcomes: server not reachable, good response, or authentication error.
 */
namespace DriverAssistant.Mobile.Models
{
    public enum PingResponses
    {
        ServerNotReachable,
        GoodResponse,
        AuthenticationError
    }
}
