/*
 * Shows a completed capacity component: the constructor binds a view model built from the driver
 * context, and InitializeAsync loads the capacity for the given id. Unlike the barcode container,
 * it keeps no id, so appearing again does not reload anything.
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
    public partial class CapacityComponentsContainerCompleted : ContentView, IInitializeAsync
    {
        public IDriverContext driverContext { get; private set; }
        CapacityComponentCompletedViewModel viewModel;

        public CapacityComponentsContainerCompleted(IDriverContext driver)
        {
            driverContext = driver;
            viewModel = new CapacityComponentCompletedViewModel(driver);
            BindingContext = viewModel;
            InitializeComponent();
        }

        public async Task InitializeAsync(int componentId)
        {
            await viewModel.LoadCapacity(componentId);
        }

        public Task OnAppearingAsync()
        {
            // Nothing is refreshed on reappearing, and the view keeps the data loaded by
            // InitializeAsync.
            return Task.CompletedTask;
        }
    }
}
