using System.Collections.Generic;
using DriverAssistant.Mobile.Models;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// A load no longer offered nor taken (rejected, canceled, expired, ...): the offer card with
    /// the group status as the reason.
    /// </summary>
    public class RejectedLoadStopsViewModel : PendingLoadStopsViewModel
    {
        public RejectedLoadStopsViewModel(LoadStopGroup group, List<LoadStop> stops, double? totalMiles, IEnumerable<string> commodities, IEnumerable<string> accessorials)
            : base(group, stops, totalMiles, commodities, accessorials)
        {
            Status = group.LoadStopGroupStatus.ToString();
        }

        public string Status { get; set; }
    }
}
