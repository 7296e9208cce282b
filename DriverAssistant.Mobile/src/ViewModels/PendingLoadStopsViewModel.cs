using System.Collections.Generic;
using System.Linq;
using DriverAssistant.Mobile.Models;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// One offered load as a card: its route leg by leg, first and last stop times, distance,
    /// commodities, accessorials and the offered pay.
    /// </summary>
    public class PendingLoadStopsViewModel
    {
        /// <summary>
        /// stops come in route order (by open time) and are not empty; totalMiles is null when the
        /// load has a single stop.
        /// </summary>
        public PendingLoadStopsViewModel(LoadStopGroup group, List<LoadStop> stops, double? totalMiles, IEnumerable<string> commodities, IEnumerable<string> accessorials)
        {
            var first = stops.First();
            var last = stops.Last();
            LoadStopId = first.LoadStopId;
            Description = group.Description;
            Stops = stops.Count == 1
                ? new List<LoadStopLegViewModel> { new LoadStopLegViewModel { Origin = Place(first) } }
                : stops.Zip(stops.Skip(1), (from, to) => new LoadStopLegViewModel { Origin = Place(from), Destination = Place(to) }).ToList();
            HasDistance = totalMiles.HasValue;
            TotalDistance = $"{totalMiles:0.#} mi";
            Commodities = string.Join(", ", commodities);
            Accessorals = string.Join(", ", accessorials);
            OriginHourDayDisplay = first.OpenDateTimeOffset.ToString("ddd, MMM d");
            OriginHourDisplay = first.OpenDateTimeOffset.ToString("h:mm tt");
            if (stops.Count > 1)
            {
                DestinationDayDisplay = last.OpenDateTimeOffset.ToString("ddd, MMM d");
                DestinationHourDisplay = last.OpenDateTimeOffset.ToString("h:mm tt");
            }
            OfferAmountHasValue = group.OfferAmount.HasValue;
            Offer = $"${group.OfferAmount}";
        }

        /// <summary>
        /// The first stop; the offer page is opened for it.
        /// </summary>
        public int LoadStopId { get; set; }

        public string Description { get; set; }

        public List<LoadStopLegViewModel> Stops { get; set; }

        public bool HasDistance { get; set; }

        public string TotalDistance { get; set; }

        public string Commodities { get; set; }

        public string Accessorals { get; set; }

        public string OriginHourDayDisplay { get; set; }

        public string OriginHourDisplay { get; set; }

        public string DestinationDayDisplay { get; set; }

        public string DestinationHourDisplay { get; set; }

        public bool OfferAmountHasValue { get; set; }

        public string Offer { get; set; }

        private static string Place(LoadStop stop)
        {
            return $"{stop.City}, {stop.State}";
        }
    }

    /// <summary>
    /// One leg of a load's route; a single-stop load has one leg without a destination.
    /// </summary>
    public class LoadStopLegViewModel
    {
        public string Origin { get; set; }

        public string Destination { get; set; }

        public bool HasDestination
        {
            get { return Destination != null; }
        }
    }
}
