/*
 * Shows a completed barcode component: the constructor binds a view model built from the driver
 * context, InitializeAsync loads that component's barcode, and OnAppearingAsync repeats the same
 * load.
 */
using Autofac;
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.ViewModels.CompletedViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarCodeComponentsContainerCompleted : ContentView, IInitializeAsync
    {
        public IDriverContext driverContext { get; private set; }
        BarCodeScanCompletedViewModel viewmodel;
        /// <summary>
        /// Stays 0 until InitializeAsync sets it, so an OnAppearingAsync call made before then
        /// loads with id 0.
        /// </summary>
        int componentId;
        public BarCodeComponentsContainerCompleted(IDriverContext driver)
        {
            driverContext = driver;
            viewmodel = new BarCodeScanCompletedViewModel(driver);
            // Assigned before InitializeComponent, so the bindings created there already see the
            // view model.
            BindingContext = viewmodel;
            InitializeComponent();
        }

        public async Task InitializeAsync(int componentId)
        {
            this.componentId = componentId;
            await viewmodel.LoadBarCode(componentId);
        }

        public Task OnAppearingAsync()
        {
            return InitializeAsync(componentId);
        }
    }
}
