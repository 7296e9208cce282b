/*
 * Shows one completed appointment in Xamarin.Forms. The constructor wires a view model built from
 * the driver context as the binding source, then InitializeAsync loads the appointment for a given
 * component id.
 */
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.Controls;
using DriverAssistant.Mobile.UserControls;
using DriverAssistant.Mobile.ViewModels;
using DriverAssistant.Mobile.ViewModels.CompletedViewModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentComponentsContainerCompleted : ContentView, IInitializeAsync
    {
        readonly AppointmentCompletedViewModel ViewModel;

        public IDriverContext driverContext { get; private set; }

        public AppointmentComponentsContainerCompleted(IDriverContext driver)
        {
            driverContext = driver;
            // The view model is set as BindingContext before InitializeComponent, so the XAML
            // bindings attach to it as soon as they are created.
            BindingContext = ViewModel = new AppointmentCompletedViewModel(driver);
            InitializeComponent();
        }

        public async Task InitializeAsync(int componentId)
        {
            // Loading is awaited so callers know when the appointment has been fetched.
            await ViewModel.LoadAppointment(componentId);
        }

        public Task OnAppearingAsync()
        {
            // Nothing is refreshed when the view appears.
            return Task.CompletedTask;
        }
    }
}
