namespace DriverAssistant.Mobile.Models.Messages
{
    /// <summary>
    /// MessagingCenter message sent by the temperature monitor when a reading is due.
    /// </summary>
    public class TemperatureDueEvent
    {
        public const string name = "temperaturedue";
    }
}
