using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Pages.Login;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// First login step: asks the server to text a code to the typed phone number, then opens the
    /// page where the code is entered.
    /// </summary>
    public class PhoneNumberVerificationViewModel : IViewModel
    {
        private readonly ISMSAthenticationService smsAthenticationService;
        private readonly INavigateService navigateService;
        private readonly IAppSettings appSettings;
        private bool isLoading;
        private string phoneNumber;
        private string statusText;

        public PhoneNumberVerificationViewModel(ISMSAthenticationService smsAthenticationService, INavigateService navigateService, IAppSettings appSettings)
        {
            this.smsAthenticationService = smsAthenticationService;
            this.navigateService = navigateService;
            this.appSettings = appSettings;
            TryAgain = new Command(async () => await RequestCodeAsync());
        }

        public ICommand TryAgain { get; private set; }

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
                OnPropertyChanged(nameof(IsNotLoading));
            }
        }

        public bool IsNotLoading
        {
            get { return !IsLoading; }
        }

        public string PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                phoneNumber = value;
                OnPropertyChanged(nameof(PhoneNumber));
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

        /// <summary>
        /// The service throws when the server refuses the number or cannot be reached; the reason is
        /// shown and the driver may correct the number and try again.
        /// </summary>
        private async Task RequestCodeAsync()
        {
            IsLoading = true;
            StatusText = string.Empty;
            try
            {
                await smsAthenticationService.RequestAuthenticationCode(PhoneNumber, appSettings.DeviceType);
                navigateService.SetRootPage<AuthenticatingPage>();
            }
            catch (Exception ex)
            {
                StatusText = "The code could not be requested: " + ex.Message;
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
