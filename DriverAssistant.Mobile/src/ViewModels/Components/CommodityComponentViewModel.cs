/*
 * Builds the visible commodity lines for a commodity component and sends edits and additions to
 * CommodityEditPage. LoadCommodityItems reads the component and records its id. It wraps each line
 * that is not Removed in a CommodityItemComponentViewModel, which carries the component id, the
 * line's position in the stored list and Edit mode. AddCommodity sends a fresh empty item instead,
 * with index -1 and Add mode. NewItem hands every item view model the same four services that this
 * view model holds.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Stops;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// View model for the stop's commodity list. When the component is Editable the driver can
    /// edit, remove or add lines on CommodityEditPage; each change is stored at once, so the list
    /// stays open for more changes until the stop is completed.
    /// </summary>
    public class CommodityComponentViewModel : BaseComponentViewModel
    {
        private readonly INavigateService navigateService;
        private readonly IDriverContext driverContext;
        private readonly IMessageService messageService;
        private readonly IAuthenticatedSyncService authenticateService;
        /// <summary>
        /// Must be set by LoadCommodityItems before AddCommodity is used, because NewItem passes it
        /// to every item view model.
        /// </summary>
        private int componentId;
        private bool _Editable;

        public ObservableCollection<CommodityItemComponentViewModel> CommodityItems { get; private set; } = new ObservableCollection<CommodityItemComponentViewModel>();

        public bool Editable
        {
            get => _Editable;
            set { _Editable = value; OnPropertyChanged(nameof(Editable)); }
        }

        public ICommand NavigateEditPage { get; private set; }
        public ICommand AddCommodity { get; private set; }

        public CommodityComponentViewModel(INavigateService navigateService, IDriverContext driverContext, IMessageService message, IAuthenticatedSyncService authenticate)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.messageService = message;
            this.authenticateService = authenticate;
            NavigateEditPage = new Command<CommodityItemComponentViewModel>(async item => await navigateService.PushAsync<CommodityEditPage, CommodityItemComponentViewModel>(item));
            // The new line gets index -1 because it has no position in the stored Commodities list
            // yet.
            AddCommodity = new Command(async () => await navigateService.PushAsync<CommodityEditPage, CommodityItemComponentViewModel>(NewItem(-1, new CommodityItem(), AddEditType.Add)));
        }

        /// <summary>
        /// Lines marked Removed stay in the stored component for the server but are not listed.
        /// </summary>
        public async Task LoadCommodityItems(int loadStopComponentId)
        {
            componentId = loadStopComponentId;
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(loadStopComponentId);
            var commodity = component.GetComponent<CommodityComponent>();
            Title = component.Title;
            Description = component.Description;
            BaseComponentId = component.LoadStopComponentId;
            Editable = commodity.Editable;
            // A null Commodities list gives an empty collection. The index is taken before
            // filtering, so it stays the line's position in the stored list. With lines A, B
            // (Removed) and C, the view models get indexes 0 and 2.
            CommodityItems = new ObservableCollection<CommodityItemComponentViewModel>((commodity.Commodities ?? Enumerable.Empty<CommodityItem>())
                .Select((item, index) => new { item, index })
                .Where(e => e.item.Edited != EditType.Removed)
                .Select(e => NewItem(e.index, e.item, AddEditType.Edit)));
            // The collection is replaced, so the binding is told about the change explicitly.
            OnPropertyChanged(nameof(CommodityItems));
        }

        /// <summary>
        /// Each call builds a separate view model tied to the current componentId, so it must run
        /// after loading.
        /// </summary>
        private CommodityItemComponentViewModel NewItem(int index, CommodityItem item, AddEditType addEditType)
        {
            var viewModel = new CommodityItemComponentViewModel(navigateService, driverContext, messageService, authenticateService);
            viewModel.SetCommodity(componentId, index, item, addEditType);
            return viewModel;
        }
    }
}
