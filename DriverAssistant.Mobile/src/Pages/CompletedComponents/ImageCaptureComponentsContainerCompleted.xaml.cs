/*
 * Shows a finished image-capture step read-only, following the confirmation view's flow plus the
 * captured picture. InitializeAsync fetches the load-stop component by id, reads its image-capture
 * part, and pushes the title, description and saved image path into bound properties. Each setter
 * raises a change notification, so the XAML updates once loading completes.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Components;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImageCaptureComponentsContainerCompleted : ContentView, IInitializeAsync
	{
		private string _Title = string.Empty;
		public IDriverContext driverContext { get; private set; }

		private string _Description = string.Empty;

		public string Title
		{
			get
			{
				return _Title;
			}

			set
			{
				_Title = value;
				OnPropertyChanged();
			}
		}

		public string Description
		{
			get
			{
				return _Description;
			}

			set
			{
				_Description = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// This backing field stays null until InitializeAsync runs, so the bound image is empty at
		/// first.
		/// </summary>
		private ImageSource _ImagePathDisplay;
		public ImageSource ImagePathDisplay
		{
			get
			{
				return _ImagePathDisplay;
			}

			set
			{
				_ImagePathDisplay = value;
				OnPropertyChanged();
			}
		}

		public ImageCaptureComponentsContainerCompleted(IDriverContext driver)
		{
			driverContext = driver;
			BindingContext = this;
			InitializeComponent();
		}

		public async Task InitializeAsync(int id)
		{
			var loadStopComponent = await driverContext.GetAsync<BaseLoadStopComponent>(id);
			var imageCaptureComponent = loadStopComponent.GetComponent<ImageCaptureComponent>();

			Title = loadStopComponent.Title;
			Description = loadStopComponent.Description;
			// The picture comes from the image-capture part, while the title and description come
			// from the enclosing load-stop component.
			ImagePathDisplay = imageCaptureComponent.ImageSavePath;
		}

		public Task OnAppearingAsync()
		{
			return Task.CompletedTask;
		}
	}
}
