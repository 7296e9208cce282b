/*
 * Shows a finished confirmation step read-only. After construction, InitializeAsync loads the
 * load-stop component by id through the driver context and copies its title and description into
 * properties the XAML binds to. OnAppearingAsync has no work to do.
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
	public partial class ConfirmationComponentsContainerCompleted : ContentView, IInitializeAsync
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
				// The setter raises OnPropertyChanged, so a bound label refreshes when
				// InitializeAsync assigns the loaded title.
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

		public ConfirmationComponentsContainerCompleted(IDriverContext driver)
		{
			driverContext = driver;
			// Setting the binding context to the view itself before InitializeComponent lets the
			// XAML bindings resolve against Title and Description on this view.
			BindingContext = this;
			InitializeComponent();
		}

		public async Task InitializeAsync(int id)
		{
			var loadStopComponent = await driverContext.GetAsync<BaseLoadStopComponent>(id);
			var confirmationComponent = loadStopComponent.GetComponent<ConfirmationComponent>();

			Title = loadStopComponent.Title;
			Description = loadStopComponent.Description;
		}

		public Task OnAppearingAsync()
		{
			return Task.CompletedTask;
		}
	}
}
