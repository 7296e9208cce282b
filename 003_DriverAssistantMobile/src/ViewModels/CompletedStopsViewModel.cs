using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    public class CompletedStopsViewModel : IViewModel
    {
        private readonly ICreationLoadStopViewsFactory creationLoadStopViewsFactory;
        private readonly IAuthenticatedSyncService syncService;
        private ObservableCollection<LoadStopsSeperatorHeaderViewModel> loadStopGroup = new ObservableCollection<LoadStopsSeperatorHeaderViewModel>();
        private bool showEmptyMessage;
        private bool isRefreshing;

        public CompletedStopsViewModel(ICreationLoadStopViewsFactory creationLoadStopViewsFactory, INavigateService navigateService, IAuthenticatedSyncService syncService)
        {
            this.creationLoadStopViewsFactory = creationLoadStopViewsFactory;
            this.syncService = syncService;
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

        public ObservableCollection<LoadStopsSeperatorHeaderViewModel> LoadStopGroup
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

        /// <summary>
        /// Stops with a completion time in groups that are Completed or still Accepted (a load part
        /// way through), as the menu counts them.
        /// </summary>
        public async Task refresh()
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
            LoadStopGroup = new ObservableCollection<LoadStopsSeperatorHeaderViewModel>(groups.OrderByDescending(g => g.DateOrder));
            ShowEmptyMessage = !groups.Any();
        }
    }
}
