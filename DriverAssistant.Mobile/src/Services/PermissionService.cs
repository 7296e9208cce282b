using DriverAssistant.Mobile.Interfaces;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace DriverAssistant.Mobile.Services
{
    public class PermissionService : IPermissionService
    {
        private readonly IMessageService messageService;
        private readonly IDeviceManagerService deviceManagerService;

        /// <summary>
        /// Lock for displaying only one alert message.
        /// </summary>
        private static bool ShowingPermissiongMessage;

        /// <summary>
        /// Service handles requesting device permissions (i.e Location Always, In Use, Camera)
        /// </summary>
        /// <param name="messageService">Used to display alert dialog</param>
        /// <param name="deviceManagerService">Used to retrieve device Main Thread.</param>
        public PermissionService(IMessageService messageService, IDeviceManagerService deviceManagerService)
        {
            this.messageService = messageService;
            this.deviceManagerService = deviceManagerService;
        }

        /// <summary>
        /// Requests the user to grant the given device permission.
        /// </summary>
        /// <returns>The resulting permission status; Denied on failure.</returns>
        public async Task<PermissionStatus> RequestPermission<TPermission>() where TPermission : BasePermission, new()
        {
            // On iOS a denial shows the explanation and is returned without a second request. On
            // other platforms, a result that is not granted shows the explanation when the
            // platform says a rationale is due, and otherwise asks once more. Any exception yields
            // Denied.
            string permissionType = typeof(TPermission).Name;
            try
            {
                PermissionStatus status = await Permissions.RequestAsync<TPermission>();
                if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    DisplayRationalMessage(permissionType);
                    return status;
                }
                else if (status != PermissionStatus.Granted)
                {
                    if (Permissions.ShouldShowRationale<TPermission>())
                    {
                        DisplayRationalMessage(permissionType);
                    }
                    else
                    {
                        status = await Permissions.RequestAsync<TPermission>();
                    }
                }
                return status;
            }
            catch (Exception)
            {
                return PermissionStatus.Denied;
            }
        }

        /// <summary>
        /// Displays a message explaining that the permission is required.
        /// </summary>
        /// <param name="permissionName">Name of the permission shown in the message.</param>
        private void DisplayRationalMessage(string permissionName)
        {
            // The flag is read and set on the main thread, so only one alert is open at a time. It
            // clears when the alert task completes, and a later call may then show another alert.
            deviceManagerService.BeginInvokeOnMainThread(() =>
            {
                if (!ShowingPermissiongMessage)
                {
                    ShowingPermissiongMessage = true;
                    this.messageService.DisplayAlert(permissionName + " Required", $"We have detected that your device does not have {permissionName} services enabled for this application. " +
                                    $"Please, enable this, otherwise the application may not behave properly.", "Ok").ContinueWith((t) =>
                        {
                            ShowingPermissiongMessage = false;
                        });
                }
            });
        }

        /// <summary>
        /// Checks the status of the given device permission.
        /// </summary>
        /// <returns>The current permission status; Denied on failure.</returns>
        public Task<PermissionStatus> CheckPermission<TPermission>() where TPermission : BasePermission, new()
        {
            // The catch covers only exceptions thrown before the task is returned; a task that
            // faults later reaches the caller unchanged.
            try
            {
                return Permissions.CheckStatusAsync<TPermission>();
            }
            catch (Exception)
            {
                return Task.FromResult(PermissionStatus.Denied);
            }
        }

        public async Task<bool> CheckOrRequestPermission<TPermission>() where TPermission : BasePermission, new()
        {
            // The || short-circuits, so the prompt runs only when the current status is not
            // Granted.
            return await CheckPermission<TPermission>() == PermissionStatus.Granted ||
                await RequestPermission<TPermission>() == PermissionStatus.Granted;
        }
    }
}
