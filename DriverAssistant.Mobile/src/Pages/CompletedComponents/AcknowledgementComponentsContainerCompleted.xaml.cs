/*
 * Shows a completed acknowledgement: the constructor binds a view model built from the driver
 * context, and InitializeAsync then loads the acknowledgement for a component id into it.
 */
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.ViewModels.CompletedViewModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcknowledgementComponentsContainerCompleted : ContentView, IInitializeAsync
    {
        private readonly AcknowledgementCompletedViewModel ViewModel;
        public IDriverContext driverContext { get; private set; }
        public AcknowledgementComponentsContainerCompleted(IDriverContext driver)
        {
            driverContext = driver;
            // The one instance serves as both field and BindingContext, so data loaded later by
            // InitializeAsync reaches the XAML bindings.
            BindingContext = ViewModel = new AcknowledgementCompletedViewModel(driverContext);
            InitializeComponent();
        }
        public async Task InitializeAsync(int componentId)
        {
            await ViewModel.LoadAcknowledgement(componentId);
        }
        public Task OnAppearingAsync()
        {
            // Nothing is refreshed on appearing.
            return Task.CompletedTask;
        }
    }
}
