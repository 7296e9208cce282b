/*
 * Hosts the app's main flyout shell, with the menu page in the flyout and the active stops page,
 * wrapped in a navigation page, as the detail. Each time the page appears, it runs two stop
 * cleanups, acts once on the notification type it was built with, registers the push token, and
 * then handles location tracking consent. The menu reloads its data whenever the flyout is opened
 * or closed.
 */
using System;
using Autofac.Features.OwnedInstances;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Pages.Controls;
using DriverAssistant.Mobile.Pages.Messages;
using DriverAssistant.Mobile.Pages.Stops;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.Pages
{
    public class RootPage : FlyoutPage
    {
        private readonly INavigateService navigate;
        private readonly IPushTokenServerSync pushTokenServerSync;
        private readonly IPermissionService permissionService;
        private readonly ICleanupLoadStops cleanupLoadStops;
        private readonly ISpecialLocationTrackingRequest specialLocationTrackingRequest;

        public RootPage(MenuPage menuPage, ActiveStopsPage activeStopsPage,
            INavigateService navigate, 
            IPermissionService permissionService, 
            ICleanupLoadStops cleanupLoadStops,
            IPushTokenServerSync pushTokenServerSync,
            ISpecialLocationTrackingRequest specialLocationTrackingRequest, RemoteNotificationType? notificationType)
        {
            this.specialLocationTrackingRequest = specialLocationTrackingRequest;
            this.permissionService = permissionService;
            this.cleanupLoadStops = cleanupLoadStops;
            this.notificationType = notificationType;
            this.pushTokenServerSync = pushTokenServerSync;
            Flyout = menuPage;

            IsPresentedChanged += RootPage_IsPresentedChanged;

            this.navigate = navigate;
            Detail = new NavigationPage(activeStopsPage);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Raised both when the flyout opens and when it closes. The cast relies on Flyout still
        /// being the MenuPage assigned in the constructor.
        /// </summary>
        private void RootPage_IsPresentedChanged(object sender, EventArgs e)
        {
            (Flyout as MenuPage).RefreshData();
        }

        /// <summary>
        /// Comes from the constructor and is reset to null once one of the three handled types has
        /// been acted on, so a later OnAppearing does not repeat the same navigation. Any other
        /// type keeps its value.
        /// </summary>
        private RemoteNotificationType? notificationType;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The two cleanups run in sequence, with the warning variant first, and both finish
            // before any notification handling starts.
            await cleanupLoadStops.CleanupAsync(LoadStopStatus.TransferOpenToInArrivalYardWithWarning);
            await cleanupLoadStops.CleanupAsync(LoadStopStatus.TransferOpenToInArrivalYard);

            if (notificationType.HasValue && notificationType.Equals(RemoteNotificationType.EnterTemperature))
            {
                await navigate.PushModalAsync<EnterTemperaturePage>();
                notificationType = null;
            }

            // A top-priority notification is only cleared here and leads to no navigation.
            if (notificationType.HasValue && notificationType.Equals(RemoteNotificationType.TopPriorityNotification))
            {
                notificationType = null;
            }

            if (notificationType.HasValue && notificationType.Equals(RemoteNotificationType.DriverMessage))
            {
                await navigate.PushAsync<DriverMessagesPage>();
                notificationType = null;
            }

            await pushTokenServerSync.RegisterTokenAsync();

            // When tracking consent is given, background location permission is checked and
            // requested only if it is not already granted. Otherwise the user is shown a warning
            // instead.
            if (await specialLocationTrackingRequest.RequestPermission())
            {
                await permissionService.CheckPermission<Permissions.LocationAlways>().ContinueWith(async t =>
                {
                    if (t.Result != PermissionStatus.Granted)
                    {
                        await permissionService.RequestPermission<Permissions.LocationAlways>();
                    }
                });
            }
            else
            {
                await DisplayAlert("Location Information", "You have denied location tracking for this app, which will cause some functionality not to work!", "OK");
            }
        }
    }
}
