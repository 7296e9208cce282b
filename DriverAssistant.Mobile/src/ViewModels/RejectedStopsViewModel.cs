/*
 * Supplies the rows for the rejected-loads list by overriding Load from LoadStopListViewModel,
 * which is built with the sync service. Load does no filtering of its own: the rows are exactly
 * what the factory's GetRejectedStops returns. GoToPendingPage makes the pending stop groups page
 * the detail page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Pages.Stops;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Lists the loads that are neither offered, taken nor completed (rejected, canceled, expired,
    /// ...), with pull-to-refresh.
    /// </summary>
    public class RejectedStopsViewModel : LoadStopListViewModel<RejectedLoadStopsViewModel>
    {
        private readonly ICreationLoadStopViewsFactory creationLoadStopViewsFactory;

        public RejectedStopsViewModel(ICreationLoadStopViewsFactory creationLoadStopViewsFactory, INavigateService navigateService, IAuthenticatedSyncService syncService)
            : base(syncService)
        {
            this.creationLoadStopViewsFactory = creationLoadStopViewsFactory;
            GoToPendingPage = new Command(() => navigateService.SetDetailPage<PendingStopsGroupListPage>());
        }

        public ICommand GoToPendingPage { get; private set; }

        protected override async Task<IEnumerable<RejectedLoadStopsViewModel>> Load()
        {
            return await creationLoadStopViewsFactory.GetRejectedStops();
        }
    }
}
