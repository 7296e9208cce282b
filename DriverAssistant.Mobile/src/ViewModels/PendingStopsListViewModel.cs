using System.Collections.Generic;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Pages.Stops;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Lists the loads offered to the driver, with pull-to-refresh; a chosen offer opens its
    /// accept/reject page.
    /// </summary>
    public class PendingStopsListViewModel : LoadStopListViewModel<PendingLoadStopsViewModel>
    {
        private readonly ICreationLoadStopViewsFactory creationLoadStopViewsFactory;
        private readonly INavigateService navigateService;

        public PendingStopsListViewModel(ICreationLoadStopViewsFactory creationLoadStopViewsFactory, INavigateService navigateService, IAuthenticatedSyncService syncService)
            : base(syncService)
        {
            this.creationLoadStopViewsFactory = creationLoadStopViewsFactory;
            this.navigateService = navigateService;
        }

        protected override async Task<IEnumerable<PendingLoadStopsViewModel>> Load()
        {
            return await creationLoadStopViewsFactory.GetPendingLoadStops();
        }

        /// <summary>
        /// The offer page is keyed by a stop id: the load's first stop.
        /// </summary>
        public Task OpenOffer(PendingLoadStopsViewModel offer)
        {
            return navigateService.PushAsync<ApprovalDetailPage, int>(offer.LoadStopId);
        }
    }
}
