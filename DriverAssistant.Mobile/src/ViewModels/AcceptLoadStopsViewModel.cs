using DriverAssistant.Contracts.Shared;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.ViewModels.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// View model of an accepted stop's details page: fills the Before Drop and During Drop
    /// sections with one editable container per stored component, lists the components still to
    /// do, and completes the stop (and its group, when it is the group's last open stop).
    /// </summary>
    public class AcceptLoadStopsViewModel : IViewModel
    {
        /// <summary>
        /// The editable container of each component type; types without one (Temperature,
        /// ReferenceNumber) are not shown on the stop.
        /// </summary>
        private static readonly Dictionary<ComponentType, Type> containers = new Dictionary<ComponentType, Type>
        {
            { ComponentType.Accessorials, typeof(AccessorialComponentsContainer) },
            { ComponentType.Acknowledgement, typeof(AcknowledgementComponentsContainer) },
            { ComponentType.Appointment, typeof(AppointmentComponentsContainer) },
            { ComponentType.BarCodeScan, typeof(BarCodeComponentsContainer) },
            { ComponentType.Capacity, typeof(CapacityComponentsContainer) },
            { ComponentType.Checklist, typeof(CheckListComponentsContainer) },
            { ComponentType.Comment, typeof(CommentComponentsContainer) },
            { ComponentType.Commodity, typeof(CommodityComponentsContainer) },
            { ComponentType.Confirmation, typeof(ConfirmationComponentsContainer) },
            { ComponentType.ImageCapture, typeof(ImageCaptureComponentsContainer) },
            { ComponentType.ShipmentStatusChange, typeof(ShipmentStatusComponentsContainer) },
            { ComponentType.SignatureCapture, typeof(SignatureCaptureComponentsContainer) },
            { ComponentType.TextField, typeof(TextFieldComponentsContainer) },
        };

        /// <summary>
        /// Shown for reading or optional editing only, so they are never listed as still to do.
        /// </summary>
        private static readonly ComponentType[] nothingToDo = { ComponentType.Comment, ComponentType.Commodity };

        private readonly INavigateService navigateService;
        private readonly IDriverContext driverContext;
        private readonly int loadStopid;
        private readonly IList<View> preSeperatorContainerComponents;
        private readonly IList<View> duringSeperatorContainerComponents;
        private readonly IContainer componentContainer;
        private readonly IAuthenticatedSyncService authenticateService;
        private readonly IGeolocationServerSync geolocationServerSync;
        private bool loaded;
        private bool skipped;
        private bool SetStatusRunning;
        private bool _ShowPreStuff;
        private bool _ShowDuringStuff;

        public ObservableCollection<IncompletedComponentItem> IncompletedList { get; } = new ObservableCollection<IncompletedComponentItem>();

        public ICommand SetStatusCommand { get; private set; }
        public ICommand SkipListButton { get; private set; }
        public ICommand UndoCommand { get; private set; }

        public bool ShowPreStuff
        {
            get => _ShowPreStuff;
            set { _ShowPreStuff = value; OnPropertyChanged(nameof(ShowPreStuff)); }
        }

        public bool ShowDuringStuff
        {
            get => _ShowDuringStuff;
            set { _ShowDuringStuff = value; OnPropertyChanged(nameof(ShowDuringStuff)); }
        }

        private bool AnyIncomplete => IncompletedList.Any(e => e.ShowIsNotDone);

        /// <summary>
        /// The to-do list with its Skip button shows while something is left and was not skipped.
        /// </summary>
        public bool showSkipButton => !skipped && AnyIncomplete;

        public bool showCompleteButton => skipped || !AnyIncomplete;

        /// <summary>
        /// Undo takes back a Skip, showing the to-do list again.
        /// </summary>
        public bool showUndoButton => skipped && AnyIncomplete;

        public AcceptLoadStopsViewModel(INavigateService navigateService, IDriverContext driverContext, IMessageService messageService, int loadStopid,
            IList<View> preSeperatorContainerComponents, IList<View> duringSeperatorContainerComponents, IContainer componentContainer,
            IAuthenticatedSyncService authenticate, IGeolocationServerSync geolocationServerSync)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.loadStopid = loadStopid;
            this.preSeperatorContainerComponents = preSeperatorContainerComponents;
            this.duringSeperatorContainerComponents = duringSeperatorContainerComponents;
            this.componentContainer = componentContainer;
            this.authenticateService = authenticate;
            this.geolocationServerSync = geolocationServerSync;
            SetStatusCommand = new Command(async () => await CompleteStop());
            SkipListButton = new Command(() => SetSkipped(true));
            UndoCommand = new Command(() => SetSkipped(false));
        }

        /// <summary>
        /// The first appearance builds the sections; later ones (back from the signature, scanner
        /// or commodity pages) let each container reload its component.
        /// </summary>
        public async Task OnAppearingAsync()
        {
            if (!loaded)
            {
                loaded = true;
                var components = await driverContext.QueryAsync<BaseLoadStopComponent>().Where(e => e.LoadStopId == loadStopid).OrderBy(e => e.SequenceNumber).ToListAsync();
                foreach (var component in components.Where(e => containers.ContainsKey(e.ComponentType)))
                {
                    var view = (View)componentContainer.Resolve(containers[component.ComponentType]);
                    await ((IInitializeAsync)view).InitializeAsync(component.LoadStopComponentId);
                    (component.ComponentStageType == ComponentStageType.Pre ? preSeperatorContainerComponents : duringSeperatorContainerComponents).Add(view);
                    if (!nothingToDo.Contains(component.ComponentType))
                    {
                        var item = new IncompletedComponentItem((BaseComponentViewModel)view.BindingContext);
                        item.PropertyChanged += (s, e) => UpdateButtons();
                        IncompletedList.Add(item);
                    }
                }
                ShowPreStuff = preSeperatorContainerComponents.Any();
                ShowDuringStuff = duringSeperatorContainerComponents.Any();
                UpdateButtons();
            }
            else
            {
                foreach (var view in preSeperatorContainerComponents.Concat(duringSeperatorContainerComponents).ToList())
                {
                    await ((IInitializeAsync)view).OnAppearingAsync();
                }
            }
        }

        private void SetSkipped(bool skipped)
        {
            this.skipped = skipped;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            OnPropertyChanged(nameof(showSkipButton));
            OnPropertyChanged(nameof(showCompleteButton));
            OnPropertyChanged(nameof(showUndoButton));
        }

        /// <summary>
        /// Marks the stop completed for upload, reports the driver's location now, completes the
        /// group once none of its stops is open, starts a sync and goes back to the stop list.
        /// </summary>
        public async Task CompleteStop()
        {
            if (!SetStatusRunning)
            {
                SetStatusRunning = true;
                var loadStop = await driverContext.GetAsync<LoadStop>(loadStopid);
                loadStop.CompletedDateTimeOffset = DateTimeOffset.Now;
                loadStop.Dirty = true;
                await driverContext.UpdateAsync(loadStop);
                await geolocationServerSync.SyncAsync(true);
                var groupStops = await driverContext.QueryAsync<LoadStop>().Where(e => e.LoadStopGroupId == loadStop.LoadStopGroupId).ToListAsync();
                if (groupStops.All(e => e.CompletedDateTimeOffset.HasValue))
                {
                    var group = await driverContext.GetAsync<LoadStopGroup>(loadStop.LoadStopGroupId);
                    group.LoadStopGroupStatus = LoadStopStatus.Completed;
                    group.CompletedDateTimeOffset = loadStop.CompletedDateTimeOffset;
                    group.Dirty = true;
                    await driverContext.UpdateAsync(group);
                }
                authenticateService.TryToSyncFireandForget();
                await navigateService.PopAsync();
                SetStatusRunning = false;
            }
        }
    }

    /// <summary>
    /// One row of the stop's to-do list, following its component view model: done once the
    /// component has a completion time.
    /// </summary>
    public class IncompletedComponentItem : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly BaseComponentViewModel component;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string ComponentTitle => component.Title;

        public bool ShowIsNotDone => component.isNotCompleted;

        public bool ShowDone => !component.isNotCompleted;

        public IncompletedComponentItem(BaseComponentViewModel component)
        {
            this.component = component;
            component.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(BaseComponentViewModel.isNotCompleted) || e.PropertyName == nameof(BaseComponentViewModel.Title))
                {
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ComponentTitle)));
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ShowIsNotDone)));
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ShowDone)));
                }
            };
        }
    }
}
