namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// A marker to show on the map: its label, address and position.
    /// </summary>
    public class Pin
    {
        public string Label { get; set; }

        public string Address { get; set; }

        public Position Position { get; set; }
    }
}
