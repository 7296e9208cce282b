/*
 * Loads one stored commodity component by id and fills the base component fields and a list of
 * item view models for display.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.ViewModels.Components;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Read-only view of a completed stop's commodity list; lines the driver removed are not
    /// listed.
    /// </summary>
    public class CommodityCompletedViewModel : BaseComponentViewModel
    {
        private readonly IDriverContext driverContext;
        private string _DisplayHeaderTitle;

        public string DisplayHeaderTitle
        {
            get => _DisplayHeaderTitle;
            set { _DisplayHeaderTitle = value; OnPropertyChanged(nameof(DisplayHeaderTitle)); }
        }

        public ObservableCollection<CommodityItemComponentViewModel> CommodityItems { get; private set; } = new ObservableCollection<CommodityItemComponentViewModel>();

        public CommodityCompletedViewModel(IDriverContext driverContext)
        {
            this.driverContext = driverContext;
        }

        public async Task LoadCommodityItems(int componentId)
        {
            // GetAsync throws when no component has this id.
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            var commodity = component.GetComponent<CommodityComponent>();
            // Title feeds the base view model and DisplayHeaderTitle feeds the header; both get
            // the component's title.
            DisplayHeaderTitle = Title = component.Title;
            Description = component.Description;
            BaseComponentId = component.LoadStopComponentId;
            CompletedDateTime = component.ClientCompletedDateTimeOffset;
            // A null item list gives an empty collection. Lines marked Removed are skipped, so a
            // component whose lines were all removed shows none.
            CommodityItems = new ObservableCollection<CommodityItemComponentViewModel>((commodity.Commodities ?? Enumerable.Empty<CommodityItem>())
                .Where(e => e.Edited != EditType.Removed)
                .Select(e => new CommodityItemComponentViewModel(e)));
            // A new collection replaces the old one and the private auto-property raises nothing,
            // so this notice is what makes bound lists pick it up.
            OnPropertyChanged(nameof(CommodityItems));
        }
    }
}
