/*
 * A Xamarin.Forms view bound to a supplied text-field view model; initializing it with an id makes
 * that view model load a text table, and appearing does nothing.
 */
using System;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Helpers;
using DriverAssistant.Mobile.ViewModels.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextFieldComponentsContainer : ContentView, IInitializeAsync
    {
        private TextFieldComponentViewModel ViewModel;

        public TextFieldComponentsContainer(TextFieldComponentViewModel viewModel)
        {
            InitializeComponent();
            // One instance serves both XAML bindings and InitializeAsync, so bindings see what
            // loading fills in.
            BindingContext = ViewModel = viewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadTextTableById(id);
        }

        public Task OnAppearingAsync()
        {
            // Returns an already completed task.
            return Task.CompletedTask;
        }
    }
}
