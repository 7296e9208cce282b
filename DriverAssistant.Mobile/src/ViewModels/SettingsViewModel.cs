/*
 * Backs the Settings page. Refresh pings the server and checks the location permission, then
 * replaces SettingsList with three rows: version, server status and location. The commands hand
 * developer actions straight to the injected services. Dispose cancels a shared token source, so a
 * Refresh that is still waiting when the page goes away leaves the view model untouched.
 * ResetAllData deletes data only after the driver confirms in an alert.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Info;
using DriverAssistant.Mobile.Pages.Login;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Settings page: app version, server and location status (Refresh, called by the page every
    /// 15 seconds) and the developer tools: job log, sync now, reset data, send location, test
    /// temperature notification.
    /// </summary>
    public class SettingsViewModel : IViewModel, IDisposable
    {
        private readonly INavigateService navigateService;
        private readonly IDriverContext driverContext;
        private readonly IAuthenticatedSyncService authenticateService;
        private readonly IBackGroundSync backGroundSync;
        private readonly IPermissionService permissionService;
        private readonly IPingService pingService;
        private readonly IAppSettings appSettings;
        private readonly IMessageService messageService;

        /// <summary>
        /// Cancelled by Dispose when the page goes away, so a refresh still waiting on the server
        /// does not update it; the next Refresh starts a new one.
        /// </summary>
        private CancellationTokenSource refreshCancellation;

        public ICommand JobLogPage { get; private set; }
        public ICommand ForceSync { get; private set; }
        public ICommand ResetAllData { get; private set; }
        public ICommand ForceSendLocationUpdate { get; private set; }
        public ICommand TemperatureNotification { get; private set; }

        /// <summary>
        /// geolocationServerSync and localPushNotice are not kept as fields; they live only inside
        /// the command lambdas created below.
        /// </summary>
        public SettingsViewModel(INavigateService navigateService, IDriverContext driverContext, IAuthenticatedSyncService authenticate,
            IBackGroundSync backGroundSync, IGeolocationServerSync geolocationServerSync, ILocalPushNotice localPushNotice,
            IPermissionService permissionService, IPingService pingService, IAppSettings appSettings, IMessageService message)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.authenticateService = authenticate;
            this.backGroundSync = backGroundSync;
            this.permissionService = permissionService;
            this.pingService = pingService;
            this.appSettings = appSettings;
            this.messageService = message;

            JobLogPage = new Command(async () => await navigateService.PushAsync<JobLogPage>());
            ForceSync = new Command(async () => await authenticateService.TryToSyncAsync());
            ResetAllData = new Command(async () => await ExecuteResetAllDataAsync());
            ForceSendLocationUpdate = new Command(async () => await geolocationServerSync.SyncAsync(true));
            TemperatureNotification = new Command(() => localPushNotice.PushNotice(RemoteNotificationType.EnterTemperature, "Temperature", "Please enter the current temperature."));
        }

        private List<SettingsItem> _settingsList = new List<SettingsItem>();

        public List<SettingsItem> SettingsList
        {
            get { return _settingsList; }
            set
            {
                _settingsList = value;
                OnPropertyChanged(nameof(SettingsList));
            }
        }

        private bool _isLocationEnabled;

        public bool IsLocationEnabled
        {
            get { return _isLocationEnabled; }
            set
            {
                _isLocationEnabled = value;
                OnPropertyChanged(nameof(IsLocationEnabled));
            }
        }

        public async Task Refresh()
        {
            // The source is created on the first Refresh, or again after Dispose has set the field
            // to null. It is read into a local before the awaits, so a Dispose that runs during
            // them cancels this very source; reading the field afterwards would find null instead.
            var cancellation = refreshCancellation ?? (refreshCancellation = new CancellationTokenSource());
            var ping = await pingService.PingServerAsync();
            var location = await permissionService.CheckPermission<Permissions.LocationWhenInUse>();
            // The token is not passed to the ping or to the permission check, so both always run
            // to completion. Cancellation only stops their results from being written to the
            // properties.
            if (cancellation.IsCancellationRequested)
            {
                return;
            }

            // Only Granted counts as enabled; every other permission status shows as not allowed.
            // The property is set before the list is built because the Location row's text is read
            // from it.
            IsLocationEnabled = location == PermissionStatus.Granted;
            // A new list is assigned instead of editing the old one, because List raises no change
            // events; only this setter tells the view to redraw.
            SettingsList = new List<SettingsItem>
            {
                new SettingsItem { Title = "Version", Description = appSettings.Version },
                new SettingsItem { Title = "Server", Description = ServerStatusText(ping.responseStatus) },
                new SettingsItem { Title = "Location", Description = IsLocationEnabled ? "Location access is allowed" : "Location access is not allowed" }
            };
        }

        /// <summary>
        /// Only GoodResponse and AuthenticationError get their own text. Every other PingResponses
        /// value falls through to "Server not reachable".
        /// </summary>
        private static string ServerStatusText(PingResponses status)
        {
            switch (status)
            {
                case PingResponses.GoodResponse:
                    return "Connected";
                case PingResponses.AuthenticationError:
                    return "Not signed in";
                default:
                    return "Server not reachable";
            }
        }

        /// <summary>
        /// After the driver confirms: deletes every local row (the Driver row too), stops the
        /// background sync and returns to the terms page, where login starts again.
        /// </summary>
        private async Task ExecuteResetAllDataAsync()
        {
            // If the alert returns false, nothing is deleted, stopped or navigated.
            if (!await messageService.DisplayAlert("Reset Data", "All data on this phone will be deleted and you will need to log in again.", "Delete", "Cancel"))
            {
                return;
            }
            driverContext.PurgeAllData();
            backGroundSync.Stop();
            navigateService.SetRootPage<TermsandConditionsPage>();
        }

        /// <summary>
        /// Cancel runs before Dispose so that a Refresh still awaiting sees the request on the
        /// source it captured. Setting the field to null makes the next Refresh create a fresh
        /// source, and a second Dispose call then does nothing.
        /// </summary>
        public void Dispose()
        {
            refreshCancellation?.Cancel();
            refreshCancellation?.Dispose();
            refreshCancellation = null;
        }
    }

    /// <summary>
    /// One row of the settings list.
    /// </summary>
    public class SettingsItem
    {
        public string Title { get; set; }

        public string Description { get; set; }
    }
}
