/*
 * Value type holding a latitude and longitude pair as public double fields.
 */
namespace DriverAssistant.Mobile.Models
{
    public struct Position
    {
        public double Latitude;

        public double Longitude;
    }
}
