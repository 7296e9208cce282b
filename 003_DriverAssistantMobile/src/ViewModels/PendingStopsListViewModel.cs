using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Pages.Stops;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Lists the loads offered to the driver, with pull-to-refresh; a chosen offer opens its
    /// accept/reject page.
    /// </summary>
    public class PendingStopsListViewModel : IViewModel
    {
        private readonly ICreationLoadStopViewsFactory creationLoadStopViewsFactory;
        private readonly INavigateService navigateService;
        private ObservableCollection<PendingLoadStopsViewModel> loadStopGroup = new ObservableCollection<PendingLoadStopsViewModel>();
        private bool showEmptyMessage;
        private bool isRefreshing;

        public PendingStopsListViewModel(ICreationLoadStopViewsFactory creationLoadStopViewsFactory, INavigateService navigateService, IAuthenticatedSyncService syncService)
        {
            this.creationLoadStopViewsFactory = creationLoadStopViewsFactory;
            this.navigateService = navigateService;
            RefreshCommand = new Command(async () =>
            {
                IsRefreshing = true;
                try
                {
                    await syncService.TryToSyncAsync();
                    await refresh();
                }
                catch
                {
                    // A failed sync or read keeps the list as it was; the spinner is reset below.
                }
                IsRefreshing = false;
            });
        }

        public ICommand RefreshCommand { get; private set; }

        public ObservableCollection<PendingLoadStopsViewModel> LoadStopGroup
        {
            get { return loadStopGroup; }
            set
            {
                loadStopGroup = value;
                OnPropertyChanged(nameof(LoadStopGroup));
            }
        }

        public bool ShowEmptyMessage
        {
            get { return showEmptyMessage; }
            set
            {
                showEmptyMessage = value;
                OnPropertyChanged(nameof(ShowEmptyMessage));
                OnPropertyChanged(nameof(ifEmpty));
            }
        }

        public bool ifEmpty
        {
            get { return !ShowEmptyMessage; }
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public async Task refresh()
        {
            LoadStopGroup = new ObservableCollection<PendingLoadStopsViewModel>(await creationLoadStopViewsFactory.GetPendingLoadStops());
            ShowEmptyMessage = !LoadStopGroup.Any();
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
