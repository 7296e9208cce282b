using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Extensions;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// View model for the capacity question: the driver picks how full the truck will be and the
    /// choice is saved as the component's CapacityType.
    /// </summary>
    public class CapacityComponentViewModel : BaseComponentViewModel
    {
        private readonly IDriverContext driverContext;
        private readonly IMessageService messageService;
        private readonly IAuthenticatedSyncService authenticateService;
        private int componentId;
        private string _ResultType;

        /// <summary>
        /// The picker's choices, the display names of CapacityType ("Full Truck", "3/4 Truck" ...).
        /// </summary>
        public List<string> CapacityStatuses { get; } = ConvertStringToEnum.CapacityTypeEnumStrings.Keys.ToList();

        public string ResultType
        {
            get => _ResultType;
            set { _ResultType = value; OnPropertyChanged(nameof(ResultType)); }
        }

        public CapacityComponentViewModel(IDriverContext driverContext, IMessageService message, IAuthenticatedSyncService authenticate)
        {
            this.driverContext = driverContext;
            this.messageService = message;
            this.authenticateService = authenticate;
        }

        public async Task LoadCapacityComponentsById(int id)
        {
            componentId = id;
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            var capacity = component.GetComponent<CapacityComponent>();
            Title = component.Title;
            Description = component.Description;
            BaseComponentId = component.LoadStopComponentId;
            CompletedDateTime = component.ClientCompletedDateTimeOffset;
            ResultType = capacity.Result?.DisplayName();
        }

        /// <summary>
        /// The picker also reports the stored value when the load sets it, so a completed
        /// component that already holds this value is not saved again.
        /// </summary>
        public async Task SaveCapacityCommand(string selectedValue)
        {
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            var capacity = component.GetComponent<CapacityComponent>();
            var result = ConvertStringToEnum.CapacityTypeEnumStrings[selectedValue];
            if (capacity.Result == result && component.ClientCompletedDateTimeOffset.HasValue)
            {
                return;
            }
            capacity.Result = result;
            component.SetComponent(capacity);
            component.ClientCompletedDateTimeOffset = CompletedDateTime = DateTimeOffset.Now;
            component.Dirty = true;
            if (await driverContext.UpdateAsync(component) != 0)
            {
                authenticateService.TryToSyncFireandForget();
            }
            if (!string.IsNullOrEmpty(component.PostCompletedMessage))
            {
                await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
            }
        }
    }
}
