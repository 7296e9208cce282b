namespace DriverAssistant.Contracts.Shared
{
    // Client side we differentiate the different alert types by there ranges.
    public enum RemoteNotificationType
    {
        /// <summary>
        /// Each kind owns a range of a thousand; new values must stay in their range.
        /// </summary>
        General = 1000,

        DriverMessage = 2000,

        LoadStop = 3000,

        Temperature = 4000,

        /// <summary>
        /// Shares the 4000 range with Temperature, as 4001 and 4002.
        /// </summary>
        RemindInstallApp = 4001,

        RemindAcceptLoad = 4002,

        EnterTemperature = Temperature,

        TopPriorityNotification = 1001
    }
}
