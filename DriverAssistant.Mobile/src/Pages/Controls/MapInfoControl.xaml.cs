/*
 * Builds a map view whose binding context is a view model fed the injected services, the stop id
 * and a map service wrapping the map element declared in XAML.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Services;
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapInfoControl : ContentView
    {
        public MapInfoControl(IDriverContext driverContext, INavigateService navigateService, IMapDirectionsService mapDirectionsService, int loadstopid)
        {
            InitializeComponent();
            // This must come after InitializeComponent, because ApprovedStopDetailsMap is only
            // assigned once the XAML has loaded.
            GoogleMapService googleMapService = new GoogleMapService(this.ApprovedStopDetailsMap);
            this.BindingContext = new MapInfoControlViewModel(driverContext, navigateService, googleMapService, mapDirectionsService, loadstopid);
        }
    }
}
