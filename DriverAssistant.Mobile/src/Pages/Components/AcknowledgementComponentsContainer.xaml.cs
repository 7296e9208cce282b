using DriverAssistant.Mobile.ViewModels.Components;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    /// <summary>
    /// The acknowledgement card of a stop: its text and an Acknowledge button until it is done.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcknowledgementComponentsContainer : ContentView, IInitializeAsync
    {
        public AcknowledgementComponentViewModel ViewModel;

        public AcknowledgementComponentsContainer(AcknowledgementComponentViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = ViewModel = viewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadAcknowledgement(id);
        }

        public Task OnAppearingAsync() => Task.CompletedTask;
    }
}
