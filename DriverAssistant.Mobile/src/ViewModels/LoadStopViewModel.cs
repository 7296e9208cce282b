using System;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Stops;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// One row of the active and completed stop lists: where and when the stop is, how far away it
    /// is, directions to it and the way to its tasks.
    /// </summary>
    public class LoadStopViewModel
    {
        /// <summary>
        /// distanceMiles is the distance from the driver's last known position; null shows none.
        /// </summary>
        public LoadStopViewModel(INavigateService navigateService, IMapDirectionsService mapDirectionsService, LoadStop loadStop, double? distanceMiles)
        {
            LoadStopId = loadStop.LoadStopId;
            OpenDateTime = loadStop.OpenDateTimeOffset;
            DestinationName = loadStop.DestinationName;
            SecondLineAddress = $"{loadStop.City}, {loadStop.State}";
            StopType = loadStop.StopType.ToString().ToUpper();
            ShortDeliveryDateDisplay = OpenDateTime.ToString("MMM d");
            HourDisplay = loadStop.CloseDateTimeOffset.HasValue
                ? $"{OpenDateTime:h:mm tt} - {loadStop.CloseDateTimeOffset.Value:h:mm tt}"
                : OpenDateTime.ToString("h:mm tt");
            if (distanceMiles.HasValue) DistanceDisplay = $"{distanceMiles.Value:0.#} mi";
            OpenGoogleMaps = new Command(async () => await mapDirectionsService.OpenAsync(new Location(loadStop.Latitude, loadStop.Longitude), new MapLaunchOptions { Name = DestinationName }));
            GoToApprovalPage = new Command<LoadStopViewModel>(async stop => await navigateService.PushAsync<ApprovedStopDetailsPage, int>(stop.LoadStopId));
        }

        public int LoadStopId { get; set; }

        public DateTimeOffset OpenDateTime { get; set; }

        public string DestinationName { get; set; }

        public bool HasDestinationName
        {
            get { return !string.IsNullOrWhiteSpace(DestinationName); }
        }

        public string SecondLineAddress { get; set; }

        public string StopType { get; set; }

        public string ShortDeliveryDateDisplay { get; set; }

        public string HourDisplay { get; set; }

        public string DistanceDisplay { get; set; }

        public ICommand OpenGoogleMaps { get; private set; }

        /// <summary>
        /// Opens the stop's tasks, as tapping the row does; the row is the command parameter.
        /// </summary>
        public ICommand GoToApprovalPage { get; private set; }
    }
}
