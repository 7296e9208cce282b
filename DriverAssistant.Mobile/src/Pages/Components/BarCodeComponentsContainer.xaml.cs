using DriverAssistant.Mobile.ViewModels.Components;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    /// <summary>
    /// The barcode card of a stop: the scanned value and a button that opens the scanner.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarCodeComponentsContainer : ContentView, IInitializeAsync
    {
        public BarCodeScanViewModel ViewModel;

        public BarCodeComponentsContainer(BarCodeScanViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = ViewModel = viewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadBarCodeById(id);
        }

        /// <summary>
        /// Reloads after the scanner page closes, so the scanned value shows.
        /// </summary>
        public Task OnAppearingAsync() => InitializeAsync(ViewModel.BaseComponentId);
    }
}
