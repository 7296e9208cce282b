/*
 * Shows a signature-capture screen: it wraps the page's pad view in a signature service and passes
 * that service, along with the injected services, to a view model that becomes the binding
 * context. Each time the page appears, the view model loads the signature page for the stored
 * component id. Flyout swipe gestures are off while the page is shown and are turned back on when
 * it disappears.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.ViewModels.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureCapturePage
    {
        private readonly SignaturePageViewModel ViewModel;
        /// <summary>
        /// Id of the component whose signature page is loaded on every appearance.
        /// </summary>
        private readonly int componentId;

        public SignatureCapturePage(INavigateService navigateService,
            IDriverContext driverContext,
            ISaveFilePath saveFilePath,
            IMessageService message,
            IAuthenticatedSyncService authenticate,
            int componentId)
        {
            InitializeComponent();
            // padView exists only after InitializeComponent, so the service must be created after
            // that call.
            var signatureService = new Services.SignatureService(padView);
            BindingContext = ViewModel = new SignaturePageViewModel(navigateService,
                driverContext,
                saveFilePath,
                message,
                authenticate,
                signatureService);
            this.componentId = componentId;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            (Application.Current.MainPage as Xamarin.Forms.FlyoutPage).IsGestureEnabled = false;
            // Runs on every appearance, so returning to this page reloads the same component's
            // signature page.
            await ViewModel.LoadSignaturePageById(componentId);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            (Application.Current.MainPage as Xamarin.Forms.FlyoutPage).IsGestureEnabled = true;
        }
    }
}
