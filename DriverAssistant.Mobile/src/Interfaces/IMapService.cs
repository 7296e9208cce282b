/*
 * Map control contract: centre a region on a position with given latitude and longitude spans,
 * clear pins and add pins.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using DriverAssistant.Mobile.Models;

    public interface IMapService
    {
        void MoveToRegion(Position center, double latitudeDegrees, double longitudeDegrees);

        void ClearPins();

        void AddPin(Pin pin);
    }
}
