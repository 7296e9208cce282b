/*
 * Hosts a barcode scanner screen whose ScanPageViewModel, built from the injected services and a
 * component id, is switched on while the page is shown and off when it leaves.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriverAssistant.Mobile.ViewModels.Components;
using ZXing;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;

namespace DriverAssistant.Mobile.Pages.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomScanPage : ContentPage
    {
        ScanPageViewModel ViewModel;

        public CustomScanPage(INavigateService navigateService
            , IDriverContext driverContext
            , IMessageService message
            , IAuthenticatedSyncService authenticate
            , IDeviceManagerService device
            , int componentId)
        {
            InitializeComponent();

            // The same instance is both the binding context and the field the lifecycle handlers
            // set, so the flags they change reach the bound view.
            BindingContext = ViewModel = new ScanPageViewModel(device, navigateService, 
                driverContext, message, authenticate, componentId);
            
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
            ViewModel.IsScanning = true;
            ViewModel.IsAnalyzing = true;

        }

        protected override void OnDisappearing()
        {
            ViewModel.IsScanning = false;
            ViewModel.IsAnalyzing = false;
            // Besides clearing the view model flags, the Barcodething control is stopped directly
            // rather than only through bindings, and this happens before base.OnDisappearing runs.
            Barcodething.IsScanning = false;
            Barcodething.IsAnalyzing = false;
            base.OnDisappearing();
        }

    }
}
