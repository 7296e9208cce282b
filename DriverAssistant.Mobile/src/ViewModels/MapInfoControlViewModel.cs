/*
 * Prepares the read-only display values for one stop and sets up the map. Everything is read and
 * computed once, in the constructor. It reads the stop, its group's company id, the company if
 * present, and the temperature row with the highest TemperatureId. It formats the delivery window
 * and the address lines and builds a command that opens driving directions to the stop's
 * coordinates. Finally it replaces the map's pins with one for this stop and centres the region on
 * it.
 */
using System;
using System.Linq;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// The map and address block above a stop's details: reads the stop, its group's company and
    /// the newest temperature reading once, pins the stop and centres the map on it.
    /// </summary>
    public class MapInfoControlViewModel
    {
        /// <summary>
        /// Span of the shown region around the stop, in degrees.
        /// </summary>
        private const double RegionDegrees = 0.05;

        public MapInfoControlViewModel(IDriverContext driverContext, INavigateService navigateService, GoogleMapService googleMapService, IMapDirectionsService mapDirectionsService, int loadstopid)
        {
            var loadStop = driverContext.Get<LoadStop>(loadstopid);
            var companyId = driverContext.Get<LoadStopGroup>(loadStop.LoadStopGroupId).CompanyId;
            // Companies come from their own download, so the name may not be there yet.
            var company = driverContext.Query<Company>().Where(a => a.CompanyId == companyId).FirstOrDefault();
            // The newest reading is the highest TemperatureId across all stored temperatures, not
            // only those for this stop.
            var temperature = driverContext.Query<Models.Temperature>().OrderByDescending(a => a.TemperatureId).FirstOrDefault();

            var open = loadStop.OpenDateTimeOffset.ToLocalTime();
            DeliveryDateTimeText = open.ToString("ddd, MMM d h:mm tt");
            if (loadStop.CloseDateTimeOffset.HasValue)
            {
                var close = loadStop.CloseDateTimeOffset.Value.ToLocalTime();
                // When the window closes on the same local day, only the close time is added. For
                // example, 8:00 AM to 5:00 PM on one day gives the full open text followed by " -
                // 5:00 PM"; a close on another day repeats the weekday and date.
                DeliveryDateTimeText += " - " + close.ToString(close.Date == open.Date ? "h:mm tt" : "ddd, MMM d h:mm tt");
            }
            DestinationName = loadStop.DestinationName;
            // Blank street lines are dropped before joining, so a single street line produces no
            // stray commas.
            Address1 = string.Join(", ", new[] { loadStop.StreetAddress, loadStop.StreetAddress2, loadStop.StreetAddress3 }.Where(a => !string.IsNullOrWhiteSpace(a)));
            FormatedAddress = $"{loadStop.City}, {loadStop.State} {loadStop.ZipCode}";
            DispatchingCompanyName = company?.Name;
            StopReferenceId = loadStop.StopReferenceId;
            TempReq = loadStop.TempReq;
            DisplayTemperature = temperature == null
                ? "No temperature recorded"
                : $"Last temperature: {temperature.Temp} º F at {temperature.CompletedDateTimeOffset.ToLocalTime():h:mm tt}";

            OpenGoogleMaps = new Command(async () => await mapDirectionsService.OpenAsync(
                new Location(loadStop.Latitude, loadStop.Longitude),
                new MapLaunchOptions { Name = DestinationName, NavigationMode = NavigationMode.Driving }));

            var position = new Models.Position { Latitude = loadStop.Latitude, Longitude = loadStop.Longitude };
            // Clearing first leaves only this stop's pin on the map, even if the service held pins
            // for an earlier stop.
            googleMapService.ClearPins();
            googleMapService.AddPin(new Pin { Label = DestinationName ?? string.Empty, Address = $"{Address1}, {FormatedAddress}", Position = position });
            // The same span is used for latitude and longitude, so the region is square in degrees
            // around the stop.
            googleMapService.MoveToRegion(position, RegionDegrees, RegionDegrees);
        }

        public string DeliveryDateTimeText { get; }

        public string DestinationName { get; }

        public string Address1 { get; }

        public string FormatedAddress { get; }

        public string DispatchingCompanyName { get; }

        public string StopReferenceId { get; }

        public bool StopReferenceIdHasValue => !string.IsNullOrWhiteSpace(StopReferenceId);

        public bool TempReq { get; }

        public string DisplayTemperature { get; }

        public ICommand OpenGoogleMaps { get; private set; }
    }
}
