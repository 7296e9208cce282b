/*
 * Shows a finished signature-capture step. The control is built with a driver context and binds to
 * itself. InitializeAsync then fetches the stop component by id and takes its signature data. It
 * publishes the title, description and an image source made from the saved signature file path.
 * Each property raises a change notification, so the view updates once loading ends.
 */
using System;
using System.Threading.Tasks;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.UserControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignatureCaptureComponentsContainerCompleted : ContentView, Pages.Components.IInitializeAsync
    {
        public IDriverContext driverContext { get; private set; }
        public string Title { get { return _Title; } set { _Title = value; OnPropertyChanged(nameof(Title)); } }
        public string Description { get { return _Description; } set { _Description = value; OnPropertyChanged(nameof(Description)); } }
        private ImageSource _ImagePathDisplay;
        public ImageSource ImagePathDisplay { get { return _ImagePathDisplay; } set { _ImagePathDisplay = value; OnPropertyChanged(nameof(ImagePathDisplay)); } }

        string _Title = string.Empty,_Description = string.Empty;
        public SignatureCaptureComponentsContainerCompleted(IDriverContext driver)
        {
            driverContext = driver;
            // Self-binding is set before InitializeComponent, so the XAML reads Title, Description
            // and ImagePathDisplay from this instance.
            BindingContext = this;
            InitializeComponent();
        }
        public async Task InitializeAsync(int id)
        {
            var baseComponent = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            // GetComponent pulls the typed signature data, which holds the saved image path, out
            // of the shared base record.
            var component = baseComponent.GetComponent<SignatureCaptureComponent>();
            Title = baseComponent.Title;
            Description = baseComponent.Description;
            // Builds a file-based image source from the path stored with the signature, which the
            // bound image displays.
            ImagePathDisplay = ImageSource.FromFile(component.ImageSavePath);
        }

        /// <summary>
        /// No work is done on appearing, because everything is loaded once in InitializeAsync.
        /// </summary>
        public Task OnAppearingAsync()
        {
            return Task.CompletedTask;
        }
    }
}
