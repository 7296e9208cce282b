using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Accepts or rejects the offered load that the shown stop belongs to. The page is keyed by a
    /// stop id (its map control shows that stop); the status is set on the stop's group.
    /// </summary>
    public class ApprovalDetailViewModel : IViewModel
    {
        private readonly INavigateService navigateService;
        private readonly IDriverContext driverContext;
        private readonly IMessageService messageService;
        private readonly IAuthenticatedSyncService authenticateService;
        private readonly IAuthenticatedAcceptService acceptService;
        private readonly int loadStopid;

        private bool SetStatusRunning;

        /// <summary>
        /// The XAML sends the contract number as text: "2" Accepted, "1" Rejected.
        /// </summary>
        public ICommand SetStatusCommand { get; private set; }

        public ApprovalDetailViewModel(INavigateService navigateService, IDriverContext driverContext, IMessageService message, IAuthenticatedSyncService authenticate, IAuthenticatedAcceptService acceptService, int loadStopid)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.messageService = message;
            this.authenticateService = authenticate;
            this.acceptService = acceptService;
            this.loadStopid = loadStopid;
            SetStatusCommand = new Command<string>(async status => await SetStatusAsync((LoadStopStatus)int.Parse(status)));
        }

        private async Task SetStatusAsync(LoadStopStatus status)
        {
            //Prevents double taps
            if (SetStatusRunning)
            {
                return;
            }
            SetStatusRunning = true;
            var loadStop = await driverContext.GetAsync<LoadStop>(loadStopid);
            if (status == LoadStopStatus.Accepted)
            {
                // true: the server took it; null: no connection, it is uploaded by a later sync;
                // false: the server refused it, e.g. the load was given to another driver.
                var accepted = await acceptService.TryToAccept(loadStop.LoadStopGroupId);
                if (accepted == false)
                {
                    await messageService.DisplayAlert("Error", "The load could not be accepted. It may no longer be available.", "OK");
                }
                else if (accepted == null)
                {
                    await messageService.DisplayAlert("No Connection", "The acceptance will be sent when the phone is back online.", "OK");
                }
            }
            else
            {
                var loadStopGroup = await driverContext.GetAsync<LoadStopGroup>(loadStop.LoadStopGroupId);
                loadStopGroup.LoadStopGroupStatus = status;
                loadStopGroup.Dirty = true;
                if (await driverContext.UpdateAsync(loadStopGroup) != 0)
                {
                    authenticateService.TryToSyncFireandForget();
                }
            }
            SetStatusRunning = false;
            await navigateService.PopAsync();
        }
    }
}
