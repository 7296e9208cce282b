/*
 * Lets the driver pick a shipment status for a load stop step and records it locally.
 * LoadStatusById must run first. It stores the component id, fills the base title, description and
 * completion time, and walks from component to load stop to load stop group to company to get the
 * company's list of allowed statuses. SaveStatusCommand later reloads the same component by that
 * id, writes the chosen status into its shipment status sub-component, and stamps it completed and
 * dirty. It then saves the component and starts a background sync when the save touched a row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using SQLite;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Contracts.Shared;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Models;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    public class ShipmentStatusChangeComponentViewModel : BaseComponentViewModel
    {
        private INavigateService navigateService { get; set; }

        private IDriverContext driverContext { get; set; }

        private IMessageService messageService { get; set; }

        private string _Result;

        /// <summary>
        /// Set only by LoadStatusById. SaveStatusCommand reads it, so saving before loading looks
        /// up id 0.
        /// </summary>
        private int LoadStopComponentId { get; set; }

        private IAuthenticatedSyncService authenticateService;

        public ICommand SaveCommand { get; private set; }

        public string Result
        {
            get
            {
                return _Result;
            }
            set { _Result = value; OnPropertyChanged("Result"); }
        }

        public IEnumerable<string> CompanyShipmentStatuses { get; set; }

        /// <summary>
        /// Blocks a second save from starting while one is still awaiting. It is reset only at the
        /// end of the non-empty branch.
        /// </summary>
        bool SaveCommandRunning;


        public ShipmentStatusChangeComponentViewModel(INavigateService navigateService, IDriverContext driverContext, IMessageService message
            , IAuthenticatedSyncService authenticate)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            messageService = message;
            authenticateService = authenticate;
        }


        public async Task LoadStatusById(int loadStopComponentId)
        {

            this.LoadStopComponentId = loadStopComponentId;
            BaseLoadStopComponent statusComponent = await driverContext.GetAsync<BaseLoadStopComponent>(this.LoadStopComponentId);
            Title = statusComponent.Title;
            Description = statusComponent.Description;
            CompletedDateTime = statusComponent.ClientCompletedDateTimeOffset;
            LoadStop loadStop = await driverContext.GetAsync<LoadStop>(statusComponent.LoadStopId);
            LoadStopGroup loadStopGroup = await driverContext.GetAsync<LoadStopGroup>(loadStop.LoadStopGroupId);
            Company company = await driverContext.GetAsync<Company>(loadStopGroup.CompanyId);
            CompanyShipmentStatuses = company.ShipmentStatus;
            BaseComponentId = statusComponent.LoadStopComponentId;
            // CompanyShipmentStatuses is a plain auto-property, so the view is told about the new
            // list here.
            OnPropertyChanged("CompanyShipmentStatuses");
        }

        public async Task SaveStatusCommand(string newResult)
        {
            if (!SaveCommandRunning)
            {
                // A null or empty choice shows an error alert and leaves the running flag unset,
                // so the driver can try again.
                if (!string.IsNullOrEmpty(newResult))
                {
                    SaveCommandRunning = true;
                    BaseLoadStopComponent component = await driverContext.GetAsync<BaseLoadStopComponent>(LoadStopComponentId);
                    ShipmentStatusChangeComponent statusComponent = component.GetComponent<ShipmentStatusChangeComponent>();
                    statusComponent.Result = newResult;
                    component.SetComponent<ShipmentStatusChangeComponent>(statusComponent);
                    // One timestamp serves both the stored record and the bound CompletedDateTime,
                    // so the screen matches what is saved.
                    component.ClientCompletedDateTimeOffset = CompletedDateTime = DateTimeOffset.Now;
                    component.Dirty = true;
                    // UpdateAsync returns a count; zero means nothing was written, and no sync is
                    // attempted.
                    if (await driverContext.UpdateAsync(component) != 0)
                    {
                        authenticateService.TryToSyncFireandForget();
                    }
                    if (!string.IsNullOrEmpty(component.PostCompletedMessage))
                    {
                        await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
                    }
                    SaveCommandRunning = false;
                }
                else
                {
                    await messageService.DisplayAlert("Error", "Please input a valid selection.", "OK");
                }
            }
        }
    }
}
