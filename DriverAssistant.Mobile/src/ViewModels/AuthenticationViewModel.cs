/*
 * Drives the SMS code screen. TryAuthenticate hands the typed code to the SMS authentication
 * service together with three callbacks, and shows their outcome in StatusText while IsNotLoading
 * blocks repeat attempts. On success the callback replaces the root page, then starts background
 * sync and kicks off the first sync without awaiting it. GotoPhoneAuthPage returns to the
 * phone-number step by replacing the root page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.EventModels;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Pages;
using DriverAssistant.Mobile.Pages.Login;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Second login step: trades the SMS code for the driver's account; once granted it opens the
    /// root page, starts the background sync and runs the first sync.
    /// </summary>
    public class AuthenticationViewModel : IViewModel
    {
        private readonly ISMSAthenticationService smsAthenticationService;
        private readonly INavigateService navigateService;
        private readonly IBackGroundSync backGroundSync;
        private readonly IAuthenticatedSyncService authenticatedSyncService;
        private string password;
        private string statusText;
        /// <summary>
        /// Starts true so the first attempt is allowed and bound controls start enabled.
        /// </summary>
        private bool isNotLoading = true;

        public AuthenticationViewModel(ISMSAthenticationService smsAthenticationService, INavigateService navigateService, IBackGroundSync backGroundSync, IAuthenticatedSyncService authenticatedSyncService)
        {
            this.smsAthenticationService = smsAthenticationService;
            this.navigateService = navigateService;
            this.backGroundSync = backGroundSync;
            this.authenticatedSyncService = authenticatedSyncService;
            // The command's async lambda is fire-and-forget, so the guard inside TryAuthenticate,
            // not the command, keeps attempts from overlapping.
            TryAgain = new Command(async () => await TryAuthenticate());
            GotoPhoneAuthPage = new Command(() => navigateService.SetRootPage<PhoneAuthenticatingPage>());
        }

        public ICommand TryAgain { get; private set; }

        public ICommand GotoPhoneAuthPage { get; private set; }

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public string StatusText
        {
            get { return statusText; }
            set
            {
                statusText = value;
                OnPropertyChanged(nameof(StatusText));
            }
        }

        public bool IsNotLoading
        {
            get { return isNotLoading; }
            set
            {
                isNotLoading = value;
                OnPropertyChanged(nameof(IsNotLoading));
            }
        }

        /// <summary>
        /// Runs once at a time: a typed code and the Send button can both start it.
        /// </summary>
        public async Task TryAuthenticate()
        {
            // A second call while one is in flight returns at once without touching the status
            // text.
            if (!IsNotLoading) return;
            IsNotLoading = false;
            StatusText = "Checking code";
            await smsAthenticationService.Authenticate(Password, new SMSAthenticationServiceEvents
            {
                OnAccessGranted = () =>
                {
                    StatusText = string.Empty;
                    // The root page is set first, with no notification type to open, so the user
                    // leaves the login flow before syncing begins.
                    navigateService.SetRootPage<RootPage, RemoteNotificationType?>(null);
                    backGroundSync.Start();
                    // Not awaited; its outcome is not reported on this screen.
                    authenticatedSyncService.TryToSyncFireandForget();
                },
                OnAccessDenied = () => StatusText = "The code was not accepted. Check it or request a new one.",
                OnError = message => StatusText = message
            });
            // Reset after the service call returns, whichever callback it ran, so Send and Try
            // again work again.
            IsNotLoading = true;
        }
    }
}
