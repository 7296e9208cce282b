/*
 * A Xamarin.Forms view bound to an injected appointment view model; InitializeAsync passes the id
 * on to that view model, and appearing does no work.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriverAssistant.Mobile.ViewModels.Components;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.Pages.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentComponentsContainer : ContentView, IInitializeAsync
    {
        public AppointmentComponentViewModel ViewModel;

        public AppointmentComponentsContainer(AppointmentComponentViewModel appointmentComponentViewModel)
        {
            InitializeComponent();
            // The same instance serves as the XAML binding source and the target of SetId.
            BindingContext = ViewModel = appointmentComponentViewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.SetId(id);
        }

        public Task OnAppearingAsync()
        {
            // Returns an already-completed task, so awaiting it costs nothing.
            return Task.CompletedTask;
        }
    }
}
