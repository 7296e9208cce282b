/*
 * Binds this view to the capacity view model passed to its constructor, loads that model's
 * components by id during async initialization, and hands each picker selection to the model as a
 * string.
 */
using DriverAssistant.Mobile.ViewModels.Components;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CapacityComponentsContainer : ContentView, IInitializeAsync
    {
        public CapacityComponentViewModel ViewModel;
        public CapacityComponentsContainer(CapacityComponentViewModel CapacityViewModel)
        {
            InitializeComponent();
            // One instance serves both as the binding source and as the field the picker handler
            // calls.
            this.BindingContext = this.ViewModel = CapacityViewModel;
        }

        public void CapacityPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedValue = CapacityPicker.SelectedItem;
            // SelectedItem is null when nothing is selected, so no save is attempted.
            if (selectedValue != null)
            {
                ViewModel.SaveCapacityCommand(selectedValue.ToString());
            }
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadCapacityComponentsById(id);
        }

        /// <summary>
        /// Nothing runs on appearing.
        /// </summary>
        public Task OnAppearingAsync()
        {
            return Task.CompletedTask;
        }
    }
}
