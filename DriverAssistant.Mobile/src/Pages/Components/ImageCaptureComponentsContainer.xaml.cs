using DriverAssistant.Mobile.ViewModels.Components;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    /// <summary>
    /// The photo card of a stop: the taken picture and a button that opens the camera.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageCaptureComponentsContainer : ContentView, IInitializeAsync
    {
        public ImageCaptureViewModel ViewModel;

        public ImageCaptureComponentsContainer(ImageCaptureViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = ViewModel = viewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadImageCaptureById(id);
        }

        public Task OnAppearingAsync() => Task.CompletedTask;
    }
}
