/*
 * Read-only app settings covering version, tokens, device type, server and hub endpoints, and
 * connectivity. SyncService reads InternetAvailable to skip a pass while offline.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System;
    using DriverAssistant.Contracts.Shared;

    public interface IAppSettings
    {
        string Version { get; }

        Guid? APIToken { get; }

        string PushToken { get; }

        DriverDeviceType DeviceType { get; }

        string ApiUrl { get; }

        string NotificationHubConnectionString { get; }

        string NotificationHubName { get; }

        bool InternetAvailable { get; }

        Uri MobilePortalUrl { get; }
    }
}
