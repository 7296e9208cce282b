using DriverAssistant.Mobile.ViewModels.Components;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    /// <summary>
    /// The yes/no card of a stop: the two answer buttons until one is chosen, then the answer.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationComponentsContainer : ContentView, IInitializeAsync
    {
        public ConfirmationComponentViewModel ViewModel;

        public ConfirmationComponentsContainer(ConfirmationComponentViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = ViewModel = viewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadConfirmationById(id);
        }

        public Task OnAppearingAsync() => Task.CompletedTask;
    }
}
