/*
 * Shows a checklist inside a Xamarin.Forms view: the injected view model becomes the binding
 * context, InitializeAsync loads the list for an id, and OnAppearingAsync completes at once.
 */
using System;
using System.Threading.Tasks;
using DriverAssistant.Mobile.ViewModels.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckListComponentsContainer : ContentView, IInitializeAsync
    {
        private ChecklistComponentViewModel ViewModel;
        public CheckListComponentsContainer(ChecklistComponentViewModel viewModel)
        {
            InitializeComponent();

            // One instance serves both roles, so InitializeAsync loads into the same object that
            // the bindings read.
            BindingContext = ViewModel = viewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadListById(id);
        }

        public Task OnAppearingAsync() => Task.CompletedTask;

        public void Switch_Toggled(object sender, ToggledEventArgs e)
        {

        }
    }
}
