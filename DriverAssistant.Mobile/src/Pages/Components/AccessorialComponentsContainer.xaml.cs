using DriverAssistant.Mobile.ViewModels.Components;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    /// <summary>
    /// The accessorials card of a stop: the chosen accessorials, a picker to add one, and Save.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessorialComponentsContainer : ContentView, IInitializeAsync
    {
        public AccessorialComponentViewModel ViewModel;

        public AccessorialComponentsContainer(AccessorialComponentViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = ViewModel = viewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadAccessorials(id);
        }

        public Task OnAppearingAsync() => Task.CompletedTask;

        /// <summary>
        /// The view model's AddAccessorialCommand is never set, so the Add button hands it the
        /// picked name.
        /// </summary>
        public void AddButton_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.AddAccessorialFunction(ViewModel.PickerValue);
        }
    }
}
