/*
 * Holds one map view for its lifetime and forwards region moves and pin changes to it, building
 * new library objects on each call.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using Maps = Xamarin.Forms.Maps;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// IMapService over one map view: turns the app's Position and Pin into the map library's.
    /// </summary>
    public class GoogleMapService : IMapService
    {
        private readonly Maps.Map map;

        public GoogleMapService(Maps.Map map)
        {
            this.map = map;
        }

        public void MoveToRegion(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            // The degree spans are the full visible height and width: a latitude span of 1 shows
            // about 69 miles north to south.
            map.MoveToRegion(new Maps.MapSpan(new Maps.Position(center.Latitude, center.Longitude), latitudeDegrees, longitudeDegrees));
        }

        public void ClearPins()
        {
            map.Pins.Clear();
        }

        public void AddPin(Pin pin)
        {
            // Only the label, address and position are copied.
            map.Pins.Add(new Maps.Pin
            {
                Label = pin.Label,
                Address = pin.Address,
                Position = new Maps.Position(pin.Position.Latitude, pin.Position.Longitude)
            });
        }
    }
}
