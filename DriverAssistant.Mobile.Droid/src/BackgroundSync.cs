/*
 * Implements the shared background-sync interface on Android by starting or cancelling the
 * periodic BackgroundSyncService job, using the application context so that no activity has to be
 * alive.
 */
using Android.App;
using Android.Content;
using Android.OS;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Droid.BackgroundServices;

namespace DriverAssistant.Mobile.Droid
{
    public class BackGroundSync : IBackGroundSync
    {
        public void Start()
        {
            BackgroundSyncService.StartService(Android.App.Application.Context);
        }

        public void Stop()
        {
            BackgroundSyncService.StopService(Android.App.Application.Context);
        }
    }

}
