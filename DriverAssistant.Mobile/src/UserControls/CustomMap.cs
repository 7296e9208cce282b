using Xamarin.Forms.Maps;

namespace DriverAssistant.Mobile.UserControls
{
    /// <summary>
    /// Map showing a stop; GoogleMapService moves it and sets its pins.
    /// </summary>
    public class CustomMap : Map
    {
    }
}
