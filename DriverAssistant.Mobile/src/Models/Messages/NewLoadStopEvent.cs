namespace DriverAssistant.Mobile.Models.Messages
{
    using DriverAssistant.Mobile.Helpers;

    /// <summary>
    /// MessagingCenter message sent by SyncService when a pass wrote downloaded load groups.
    /// </summary>
    public class NewLoadStopEvent
    {
        public const string name = MessageKeys.NewLoadStopArrived;
    }
}
