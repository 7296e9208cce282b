/*
 * String keys shared by the senders and subscribers of app messages. A sender and a subscriber
 * match only when they use the same key, so changing a value breaks that pairing.
 */
namespace DriverAssistant.Mobile.Helpers
{
    public static class MessageKeys
    {
        public const string AccessDenied = "navigate_denied";
        public const string Message = "message";
        public const string Question = "question";
        public const string Choice = "choice";

        public const string TokenRefresh = "tokenrefresh";

        public const string AuthenticationComplete = "authcomplete";

        public const string StartLocationTracking = "startlocationtracking";

        public const string NewLoadStopArrived = "newLoadStopArrived";
    }
}
