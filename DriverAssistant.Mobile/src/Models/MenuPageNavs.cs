/*
 * Menu destinations, numbered from zero in the listed order.
 */
namespace DriverAssistant.Mobile.Models
{
    public enum MenuPageNavs
    {
        AcceptRejectSettings, ActiveStops, CompletedStops, RejectedStop, PendingStops, Messages, Privacy, Settings, Terms, Portal, Profile
    }
}
