using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Models.Messages;
using DriverAssistant.Mobile.Pages;
using DriverAssistant.Mobile.Pages.Login;
using Xamarin.Forms;

namespace DriverAssistant.Mobile
{
    /// <summary>
    /// The Xamarin.Forms application: opens the terms page when no driver is stored, else the root
    /// page for the notification that started the app; runs the background sync while a driver is
    /// logged in and signs out when the server rejects the driver's token.
    /// </summary>
    public class App : Application
    {
        private readonly Interfaces.IContainer container;

        /// <summary>
        /// MainPage is set here, before the platform shows the app: NavigationService and
        /// MessagingService work on Application.Current.MainPage.
        /// </summary>
        public App(Interfaces.IContainer container, RemoteNotificationType? notificationType)
        {
            this.container = container;
            container.Resolve<IMessagingCenter>().Subscribe<AuthenticateFailureEvent>(this, AuthenticateFailureEvent.name, a => SignOut());

            if (IsDriverStored())
            {
                MainPage = container.Resolve<RootPage, RemoteNotificationType?>(notificationType);
                container.Resolve<IBackGroundSync>().Start();
            }
            else
            {
                MainPage = container.Resolve<TermsandConditionsPage>();
            }
        }

        /// <summary>
        /// A notification tapped while the app runs. NavigationService.SetRootPage skips a root page
        /// of the same type, so a new RootPage carrying the type is set here directly. Without a
        /// stored driver the tap only brings the app forward.
        /// </summary>
        public void OnNotification(RemoteNotificationType notificationType)
        {
            if (IsDriverStored())
            {
                MainPage = container.Resolve<RootPage, RemoteNotificationType?>(notificationType);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            container.Resolve<IAuthenticatedSyncService>().TryToSyncFireandForget();
        }

        private bool IsDriverStored()
        {
            return container.Resolve<IDriverContext>().Query<Driver>().FirstOrDefault() != null;
        }

        /// <summary>
        /// Local data goes first, so no sync already under way finds a driver to sync for.
        /// </summary>
        private void SignOut()
        {
            container.Resolve<IDriverContext>().PurgeAllData();
            container.Resolve<IBackGroundSync>().Stop();
            container.Resolve<INavigateService>().SetRootPage<TermsandConditionsPage>();
        }
    }
}
