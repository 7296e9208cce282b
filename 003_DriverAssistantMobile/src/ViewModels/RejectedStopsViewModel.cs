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
    /// Lists the loads that are neither offered, taken nor completed (rejected, canceled, expired,
    /// ...), with pull-to-refresh.
    /// </summary>
    public class RejectedStopsViewModel : IViewModel
    {
        private readonly ICreationLoadStopViewsFactory creationLoadStopViewsFactory;
        private ObservableCollection<RejectedLoadStopsViewModel> loadStopGroup = new ObservableCollection<RejectedLoadStopsViewModel>();
        private bool showEmptyMessage;
        private bool isRefreshing;

        public RejectedStopsViewModel(ICreationLoadStopViewsFactory creationLoadStopViewsFactory, INavigateService navigateService, IAuthenticatedSyncService syncService)
        {
            this.creationLoadStopViewsFactory = creationLoadStopViewsFactory;
            GoToPendingPage = new Command(() => navigateService.SetDetailPage<PendingStopsGroupListPage>());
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

        public ICommand GoToPendingPage { get; private set; }

        public ICommand RefreshCommand { get; private set; }

        public ObservableCollection<RejectedLoadStopsViewModel> LoadStopGroup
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
            LoadStopGroup = new ObservableCollection<RejectedLoadStopsViewModel>(await creationLoadStopViewsFactory.GetRejectedStops());
            ShowEmptyMessage = !LoadStopGroup.Any();
        }
    }
}
