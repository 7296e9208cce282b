using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models.Messages;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Run by the background job: when a temperature reading is due, tells the open pages and
    /// shows a notification whose tap opens the temperature entry.
    /// </summary>
    public class TemperatureTrackingMonitor : ITemperatureTrackingService
    {
        private readonly ITemperatureTrackingSchedule temperatureTrackingSchedule;
        private readonly IMessagingCenter messagingCenter;
        private readonly ILocalPushNotice localPushNotice;

        public TemperatureTrackingMonitor(ITemperatureTrackingSchedule temperatureTrackingSchedule, IMessagingCenter messagingCenter, ILocalPushNotice localPushNotice)
        {
            this.temperatureTrackingSchedule = temperatureTrackingSchedule;
            this.messagingCenter = messagingCenter;
            this.localPushNotice = localPushNotice;
        }

        public async Task RunOnce()
        {
            if (await temperatureTrackingSchedule.IsTrackingDueAsync())
            {
                messagingCenter.Send(new TemperatureDueEvent(), TemperatureDueEvent.name);
                localPushNotice.PushNotice(RemoteNotificationType.EnterTemperature, "Temperature due", "Please enter the current temperature.");
            }
        }
    }
}
