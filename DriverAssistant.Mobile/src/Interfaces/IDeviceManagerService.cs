/*
 * Contract for queuing an action to run on the main UI thread.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System;

    public interface IDeviceManagerService
    {
        void BeginInvokeOnMainThread(Action action);
    }
}
