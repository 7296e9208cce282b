using DriverAssistant.Mobile.ViewModels.Components;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    /// <summary>
    /// The signature card of a stop: the saved signature and a button that opens the signature page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureCaptureComponentsContainer : ContentView, IInitializeAsync
    {
        public SignatureCaptureComponentViewModel ViewModel;

        public SignatureCaptureComponentsContainer(SignatureCaptureComponentViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = ViewModel = viewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadSignatureIdAsync(id);
        }

        /// <summary>
        /// Reloads after the signature page closes, so the saved signature shows.
        /// </summary>
        public Task OnAppearingAsync() => ViewModel.RefreshPage();
    }
}
