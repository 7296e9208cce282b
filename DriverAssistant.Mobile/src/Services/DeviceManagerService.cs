using System;
using DriverAssistant.Mobile.Interfaces;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// Queues work on the UI thread through Xamarin.Forms.
    /// </summary>
    public class DeviceManagerService : IDeviceManagerService
    {
        public void BeginInvokeOnMainThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }
    }
}
