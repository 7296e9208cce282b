/*
 * Records a driver's acknowledgement on one load-stop component. LoadAcknowledgement must run
 * first. It stores the id that the button command uses and shows the title, description and any
 * completion time. SetAwknowledgement reloads the component and sets its Result to true. It stamps
 * a local completion time, marks the component dirty, saves it, asks for a sync when rows changed
 * and then shows any post-completed message.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
namespace DriverAssistant.Mobile.ViewModels.Components
{
    public class AcknowledgementComponentViewModel : BaseComponentViewModel
    {
        private INavigateService navigateService { get; set; }
        private IDriverContext driverContext { get; set; }
        public ICommand SetAwknowledgementButton { get; private set; }
        private int loadstopComponentId { get; set; }
        private IMessageService message { get; set; }

        private readonly IAuthenticatedSyncService authenticateService;

        public AcknowledgementComponentViewModel(INavigateService navigateService, IDriverContext driverContext,
            IMessageService message, IAuthenticatedSyncService authenticate)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.message = message;
            this.authenticateService = authenticate;

            // The command parameter is ignored; the id comes from the last LoadAcknowledgement
            // call.
            SetAwknowledgementButton = new Command(async (x) => { await SetAwknowledgement(loadstopComponentId); });
        }

        public async Task LoadAcknowledgement(int loadstopComponentId)
        {
            this.loadstopComponentId = loadstopComponentId;
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(loadstopComponentId);

            CompletedDateTime = component.ClientCompletedDateTimeOffset;
            Description = component.Description;
            Title = component.Title;

            BaseComponentId = component.LoadStopComponentId;
        }


        /// <summary>
        /// Re-entry guard: taps while a save is under way do nothing. It is cleared after the
        /// update but before the alert, so a tap while the alert shows starts another save.
        /// </summary>
        bool SaveCommandRunning = false;
        public async Task SetAwknowledgement(int loadstopComponentId)
        {
            if (!SaveCommandRunning)
            {
                SaveCommandRunning = true;
                var component = await driverContext.GetAsync<BaseLoadStopComponent>(loadstopComponentId);
                component.Dirty = true;
                var acknowledgement = component.GetComponent<AcknowledgementComponent>();
                // One timestamp feeds both the stored completion time and the displayed
                // CompletedDateTime.
                CompletedDateTime = component.ClientCompletedDateTimeOffset = DateTimeOffset.Now;
                acknowledgement.Result = true;
                component.SetComponent<AcknowledgementComponent>(acknowledgement);
                
                // A zero count from UpdateAsync skips the sync request; the alert still follows.
                if (await driverContext.UpdateAsync(component) != 0)
                {
                    authenticateService.TryToSyncFireandForget();
                }

                SaveCommandRunning = false;

                if (!string.IsNullOrEmpty(component.PostCompletedMessage))
                {
                    await message.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
                }
            }
        }
    }
}
