/*
 * Drives the list of accepted, not yet completed load stops, grouped under date headers. refresh
 * fetches the stops through the views factory and buckets them into headers keyed by title. It
 * then orders the headers and sets the empty flag. refresh runs on appearing, on pull-to-refresh
 * after a sync, and on each new load stop message, while temperature-due messages only recheck
 * whether tracking is due. Subscriptions made in OnAppearing are removed in OnDisappearing, and
 * both message handlers move to the main thread before touching bound state.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using DriverAssistant.Mobile.Models;
using System.Collections.Generic;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Pages.Stops;
using Xamarin.Forms;
using DriverAssistant.Mobile.Pages.Controls;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DriverAssistant.Mobile.Models.Messages;

namespace DriverAssistant.Mobile.ViewModels
{
    public class ActiveStopsViewModel : IViewModel
    {
        private readonly INavigateService navigateService;
        private readonly IAuthenticatedSyncService syncService;
        private readonly ITemperatureTrackingSchedule tempService;
        private readonly IMessagingCenter messageCenterService;
        private readonly IDeviceManagerService deviceManagerService;
        private readonly ICreationLoadStopViewsFactory creationLoadStopViewsFactory;
        private Color _Color = Color.White;
        public ICommand TemperatureModal { get; private set; }
        public ICommand GoToPendingPage { get; private set; }

        public ActiveStopsViewModel(ICreationLoadStopViewsFactory creationLoadStopViewsFactory,INavigateService navigateService, IAuthenticatedSyncService syncService, ITemperatureTrackingSchedule tempService, IDeviceManagerService deviceManagerService, IMessagingCenter messageCenterService)
        {
            this.navigateService = navigateService;
            this.syncService = syncService;
            this.tempService = tempService;
            this.deviceManagerService = deviceManagerService;
            this.messageCenterService = messageCenterService;
            this.creationLoadStopViewsFactory = creationLoadStopViewsFactory;
            // Starts empty so bindings see a collection before the first refresh replaces it.
            loadStopGroups = new ObservableCollection<LoadStopsSeperatorHeaderViewModel>();
            GoToPendingPage = new Command(() => NavigateToPendingPage());
            TemperatureModal = new Command(async () => await ExecuteTemperatureModalPopupAsync());
        }
        private void NavigateToPendingPage()
        {
            this.navigateService.SetDetailPage<PendingStopsGroupListPage>();
        }

        private bool _ShowEmptyMessage;
        public bool ShowEmptyMessage
        {
            get { return _ShowEmptyMessage; }
            set
            {
                _ShowEmptyMessage = value;
                OnPropertyChanged(nameof(ShowEmptyMessage));
                // ifEmpty is computed from this flag, so its change is raised here as well.
                OnPropertyChanged(nameof(ifEmpty));
            }
        }
        public bool ifEmpty
        {
            get { return !this.ShowEmptyMessage; }
        }
        bool _tempTrack;

        public bool tempTrack
        {
            get { return _tempTrack; }
            set
            {
                _tempTrack = value;
                OnPropertyChanged(nameof(tempTrack));
            }
        }
        
        bool _isRefreshing;

        public bool IsRefreshing {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }


        /// <summary>
        /// Each read of this property builds a new Command, so the IsRefreshing check, not the
        /// command instance, stops a second pull from overlapping a running one.
        /// </summary>
        public ICommand RefreshCommand { 
            get {
                return new Command(async () =>
                {
                    if (IsRefreshing == true)
                    {
                        return;
                    }
                    this.IsRefreshing = true;
                    // Color stays black while the refresh runs and is set back to white at the
                    // end.
                    Color = Color.Black;
                    var startTime = DateTime.Now;
                    // Any exception from the sync or the reload is dropped, so the delay, flag and
                    // color below still run.
                    try
                    {
                        await syncService.TryToSyncAsync();
                        await refresh();
                    }
                    catch
                    {

                    }
                    var elapsed = DateTime.Now - startTime;
                    // this is the minimum amount of time that the refresh panel will be shown for
                    // otherwise it can flash fast, and that looks ugly
                    var minTimeRequired = (2000) - elapsed.TotalMilliseconds;
                    // Pads the refresh to 2000 ms: one that took 500 ms waits 1500 ms more, while
                    // one that took 2500 ms gives a negative value and no wait.
                    if (minTimeRequired > 0)
                    {
                        await Task.Delay((int)minTimeRequired);
                    }
                 
                    IsRefreshing = false;
                    Color = Color.White;
                }); 
            }
        }

        public Color Color
        {
            get { return _Color; }
            set
            {
                _Color = value;
                OnPropertyChanged(nameof(Color));
            }
        }

        
        private async Task ExecuteTemperatureModalPopupAsync()
        {
            await this.navigateService.PushModalAsync<EnterTemperaturePage>();
        }
        public async Task refresh()
        {
            this.tempTrack = await this.tempService.IsTrackingDueAsync();
            // The first filter applies to the stop group's status and the second to the stop
            // itself. Only stops in accepted groups with no completion time are kept.
            var loadStops = await this.creationLoadStopViewsFactory.GetLoadStops(a => a.LoadStopGroupStatus == DriverAssistant.Contracts.Shared.LoadStopStatus.Accepted, a => !a.CompletedDateTime.HasValue);
            var groups = new List<LoadStopsSeperatorHeaderViewModel>();
            foreach (var item in loadStops)
            {
                this.AddToAcceptedGroupByDates(item, groups);
            }

            // Headers are sorted by DateOrder, which is not kept in a stable ordered state during
            // grouping, so this sort sets the final display order.
            LoadStopGroup = new ObservableCollection<LoadStopsSeperatorHeaderViewModel>(groups.OrderBy(e => e.DateOrder));
            // Set after the groups are assigned, because the LoadStopGroup setter only announces
            // this flag.
            this.ShowEmptyMessage = !LoadStopGroup.Any();
        }

        private LoadStopsSeperatorHeaderViewModel AddToGroup(LoadStopViewModel item, List<LoadStopsSeperatorHeaderViewModel> groups, string groupname)
        {
            // Headers are matched by exact title with a linear search. A missing header is created
            // and appended, so each distinct title appears once.
            var group = groups.FirstOrDefault(e => e.DisplayHeaderTitle == groupname);
            if (group == null)
            {

                group = new LoadStopsSeperatorHeaderViewModel()
                {
                    DisplayHeaderTitle = groupname
                };
                groups.Add(group);
            }
            group.Add(item);
            return group;
        }

        private LoadStopsSeperatorHeaderViewModel AddToAcceptedGroupByDates(LoadStopViewModel item, List<LoadStopsSeperatorHeaderViewModel> groups)
        {
            // Stops opening on the current local date go under Today. Others get a header of
            // weekday name, abbreviated month and day number, so stops on the same date share one
            // header.
            if (item.OpenDateTime.Date == DateTimeOffset.Now.Date)
            {
                var todayGroup = this.AddToGroup(item, groups, "Today");
                // Every stop added overwrites DateOrder, so it ends as the open time of the last
                // stop placed in the header, and that value sorts the headers.
                todayGroup.DateOrder = item.OpenDateTime;
                return todayGroup;
            }

            var group = this.AddToGroup(item, groups, item.OpenDateTime.ToString("dddd, MMM d"));
            group.DateOrder = item.OpenDateTime;
            return group;
        }

        /// <summary>
        /// Because this is async void, the caller cannot await the refresh or observe its failure.
        /// </summary>
        public override async void OnAppearing()
        {
            
            this.messageCenterService.Subscribe<TemperatureDueEvent>(this, TemperatureDueEvent.name, (a) =>
            {
                this.deviceManagerService.BeginInvokeOnMainThread(async () =>
                {
                    this.tempTrack = await this.tempService.IsTrackingDueAsync();
                });
            });
            this.messageCenterService.Subscribe<NewLoadStopEvent>(this, NewLoadStopEvent.name, (a) =>
            {
                this.deviceManagerService.BeginInvokeOnMainThread(async () =>
                {
                    await this.refresh();
                });
            });
            await this.refresh();

        }
        public override void OnDisappearing()
        {
            // Pairs with the subscriptions made in OnAppearing, so the hidden page stops reacting
            // to both messages.
            this.messageCenterService.Unsubscribe<NewLoadStopEvent>(this, NewLoadStopEvent.name);
            this.messageCenterService.Unsubscribe<TemperatureDueEvent>(this, TemperatureDueEvent.name);
        }

        ObservableCollection<LoadStopsSeperatorHeaderViewModel> loadStopGroups;

        public ObservableCollection<LoadStopsSeperatorHeaderViewModel> LoadStopGroup
        {
            get { return this.loadStopGroups; }
            set
            {
                // A null value becomes an empty collection, so bound views always have a list to
                // show.
                if (value == null)
                {
                    loadStopGroups = new ObservableCollection<LoadStopsSeperatorHeaderViewModel>();
                }
                else
                {
                    loadStopGroups = value;
                }
                OnPropertyChanged(nameof(LoadStopGroup));
                // This only announces ShowEmptyMessage; refresh assigns the flag itself right
                // after setting the groups.
                OnPropertyChanged(nameof(ShowEmptyMessage));
            }
        }
    }
}
