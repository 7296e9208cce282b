/*
 * A view for completed accessorials that binds the supplied view model, then has it load
 * accessorials for an id when InitializeAsync runs.
 */
using System.Threading.Tasks;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccessorialComponentsContainerCompleted : ContentView, IInitializeAsync
	{
		private AccessorialCompletedViewModel ViewModel;

		public AccessorialComponentsContainerCompleted(
			AccessorialCompletedViewModel accessorialCompletedViewModel)
		{
			InitializeComponent();
			// One instance serves as both binding source and field, so data InitializeAsync loads
			// reaches the bindings.
			BindingContext = ViewModel = accessorialCompletedViewModel;
		}

		public async Task InitializeAsync(int id)
		{
			await ViewModel.LoadAccessorials(id);
		}

		public async Task OnAppearingAsync()
		{
			// Appearing needs no extra work here.
			await Task.CompletedTask;
		}
	}
}
