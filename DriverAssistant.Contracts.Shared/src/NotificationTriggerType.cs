namespace DriverAssistant.Contracts.Shared
{
    public enum NotificationTriggerType
    {
        /// <summary>
        /// Notification trigger is based off the status of a shipment, if the new status is configured to trigger the notification then fire the notification
        /// </summary>
        StatusChange = 0,

        /// <summary>
        /// Fires on a change of location rather than of status.
        /// </summary>
        LocationChange = 1
    }
}
