using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Pages.Stops;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Lists the stops done so far in taken or completed loads, grouped under one header per day
    /// (headers as on the active stops list), latest day first, with pull-to-refresh.
    /// </summary>
    public class CompletedStopsViewModel : LoadStopListViewModel<LoadStopsSeperatorHeaderViewModel>
    {
        private readonly ICreationLoadStopViewsFactory creationLoadStopViewsFactory;

        public CompletedStopsViewModel(ICreationLoadStopViewsFactory creationLoadStopViewsFactory, INavigateService navigateService, IAuthenticatedSyncService syncService)
            : base(syncService)
        {
            this.creationLoadStopViewsFactory = creationLoadStopViewsFactory;
            GoToPendingPage = new Command(() => navigateService.SetDetailPage<PendingStopsGroupListPage>());
        }

        public ICommand GoToPendingPage { get; private set; }

        /// <summary>
        /// Stops with a completion time in groups that are Completed or still Accepted (a load part
        /// way through), as the menu counts them.
        /// </summary>
        protected override async Task<IEnumerable<LoadStopsSeperatorHeaderViewModel>> Load()
        {
            var loadStops = await creationLoadStopViewsFactory.GetLoadStops(
                a => a.LoadStopGroupStatus == LoadStopStatus.Completed || a.LoadStopGroupStatus == LoadStopStatus.Accepted,
                a => a.CompletedDateTime.HasValue);
            var groups = new List<LoadStopsSeperatorHeaderViewModel>();
            foreach (var day in loadStops.GroupBy(s => s.OpenDateTime.Date == DateTimeOffset.Now.Date ? "Today" : s.OpenDateTime.ToString("dddd, MMM d")))
            {
                var group = new LoadStopsSeperatorHeaderViewModel { DisplayHeaderTitle = day.Key, DateOrder = day.Max(s => s.OpenDateTime) };
                foreach (var stop in day) group.Add(stop);
                groups.Add(group);
            }
            return groups.OrderByDescending(g => g.DateOrder);
        }
    }
}
