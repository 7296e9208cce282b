using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// One commodity line: a row of the commodity lists (ItemDescription) and the view model of
    /// CommodityEditPage, which adds a line or edits or removes the line at its index.
    /// </summary>
    public class CommodityItemComponentViewModel : BaseComponentViewModel
    {
        /// <summary>
        /// Weight units by the text the picker shows.
        /// </summary>
        private static readonly Dictionary<string, Contracts.Shared.Components.WeightType> weightTypes = new Dictionary<string, Contracts.Shared.Components.WeightType>
        {
            { "lbs", Contracts.Shared.Components.WeightType.Pounds },
            { "kg", Contracts.Shared.Components.WeightType.Kilograms }
        };

        private readonly INavigateService navigateService;
        private readonly IDriverContext driverContext;
        private readonly IMessageService messageService;
        private readonly IAuthenticatedSyncService authenticateService;
        private int componentId;
        private int index;
        private AddEditType addEditType;
        private string _Action;
        private int _HandlingQuantity;
        private string _HandlingType;
        private double _Weight;
        private string _WeightType;

        public string Action
        {
            get => _Action;
            set { _Action = value; OnPropertyChanged(nameof(Action)); }
        }

        public int HandlingQuantity
        {
            get => _HandlingQuantity;
            set { _HandlingQuantity = value; OnPropertyChanged(nameof(HandlingQuantity)); }
        }

        public string HandlingType
        {
            get => _HandlingType;
            set { _HandlingType = value; OnPropertyChanged(nameof(HandlingType)); }
        }

        public double Weight
        {
            get => _Weight;
            set { _Weight = value; OnPropertyChanged(nameof(Weight)); }
        }

        public string WeightType
        {
            get => _WeightType;
            set { _WeightType = value; OnPropertyChanged(nameof(WeightType)); }
        }

        public List<string> WeightTypes { get; } = weightTypes.Keys.ToList();

        /// <summary>
        /// For example "Deliver: 12 Pallets Paper towels, 1800 lbs".
        /// </summary>
        public string ItemDescription => $"{Action}: {HandlingQuantity} {HandlingType} {Title}, {Weight} {WeightType}".TrimEnd();

        public string CommodityPageTitle => addEditType == AddEditType.Add ? "Add Commodity" : "Edit Commodity";

        public bool IsVisible => addEditType == AddEditType.Edit;

        public bool IsAddVisible => addEditType == AddEditType.Add;

        /// <summary>
        /// Action, description and handling type are required by the contract.
        /// </summary>
        public bool IsValid => !string.IsNullOrWhiteSpace(Action) && !string.IsNullOrWhiteSpace(Title) && !string.IsNullOrWhiteSpace(HandlingType);

        public ICommand UpdateCommodity { get; private set; }
        public ICommand DeleteCommodity { get; private set; }
        public ICommand AddCommodityComponent { get; private set; }

        public CommodityItemComponentViewModel(INavigateService navigateService, IDriverContext driverContext, IMessageService message, IAuthenticatedSyncService authenticate)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.messageService = message;
            this.authenticateService = authenticate;
            UpdateCommodity = new Command(async () => await SaveCommodity(item => { if (item.Edited != EditType.Added) item.Edited = EditType.Changed; SetFields(item); }));
            DeleteCommodity = new Command(async () =>
            {
                if (await messageService.DisplayAlert("Delete Commodity", "Are you sure you want to delete " + Title + "?", "Delete", "Cancel"))
                {
                    await SaveCommodity(item => item.Edited = EditType.Removed);
                }
            });
            AddCommodityComponent = new Command(async () => await SaveCommodity(null));
            // The buttons' IsEnabled follows IsValid, so every edit of a field re-evaluates it.
            PropertyChanged += (s, e) => { if (e.PropertyName != nameof(IsValid)) OnPropertyChanged(nameof(IsValid)); };
        }

        /// <summary>
        /// A read-only row of a completed commodity list.
        /// </summary>
        public CommodityItemComponentViewModel(CommodityItem item)
        {
            ShowItem(item);
        }

        /// <summary>
        /// Sets which line of which component this view model stands for; index is unused when
        /// adding.
        /// </summary>
        public void SetCommodity(int componentId, int index, CommodityItem item, AddEditType addEditType)
        {
            this.componentId = componentId;
            this.index = index;
            this.addEditType = addEditType;
            ShowItem(item);
        }

        /// <summary>
        /// Re-reads the line from the stored component each time the edit page appears; a new
        /// line keeps what was typed.
        /// </summary>
        public async Task LoadItemComponentInformation()
        {
            if (addEditType == AddEditType.Edit)
            {
                var component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
                ShowItem(component.GetComponent<CommodityComponent>().Commodities[index]);
            }
        }

        private void ShowItem(CommodityItem item)
        {
            Action = item.Action;
            HandlingQuantity = item.HandlingQuantity;
            Title = item.Title;
            HandlingType = item.HandlingType;
            Weight = item.Weight;
            WeightType = weightTypes.FirstOrDefault(e => item.WeightType.HasValue && e.Value == item.WeightType.Value).Key;
        }

        private void SetFields(CommodityItem item)
        {
            item.Action = Action;
            item.HandlingQuantity = HandlingQuantity;
            item.Title = Title;
            item.HandlingType = HandlingType;
            item.Weight = Weight;
            item.WeightType = WeightType == null ? (Contracts.Shared.Components.WeightType?)null : weightTypes[WeightType];
        }

        /// <summary>
        /// Changes the line at index (or, with no change given, appends a new Added line), stores
        /// the component as completed and Dirty, starts a sync and returns to the stop.
        /// </summary>
        private async Task SaveCommodity(Action<CommodityItem> change)
        {
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            var commodity = component.GetComponent<CommodityComponent>();
            if (change == null)
            {
                var item = new CommodityItem { Edited = EditType.Added };
                SetFields(item);
                commodity.Commodities = commodity.Commodities ?? new List<CommodityItem>();
                commodity.Commodities.Add(item);
            }
            else
            {
                change(commodity.Commodities[index]);
            }
            component.SetComponent(commodity);
            component.ClientCompletedDateTimeOffset = DateTimeOffset.Now;
            component.Dirty = true;
            if (await driverContext.UpdateAsync(component) != 0)
            {
                authenticateService.TryToSyncFireandForget();
            }
            await navigateService.PopAsync();
            if (!string.IsNullOrEmpty(component.PostCompletedMessage))
            {
                await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
            }
        }
    }
}
