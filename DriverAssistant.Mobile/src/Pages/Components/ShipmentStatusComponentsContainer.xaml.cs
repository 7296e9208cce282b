/*
 * Hosts a shipment status picker backed by the view model passed to the constructor.
 * InitializeAsync loads a status by id through that view model, and each picker selection change
 * saves the chosen item's text back through it.
 */
using DriverAssistant.Mobile.ViewModels.Components;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentStatusComponentsContainer : ContentView, IInitializeAsync
    {
        public ShipmentStatusChangeComponentViewModel ViewModel;

        public ShipmentStatusComponentsContainer(ShipmentStatusChangeComponentViewModel viewModel)
        {
            InitializeComponent();
            // One instance serves both the XAML bindings and the code-behind calls below.
            BindingContext = ViewModel = viewModel;
        }

        public async Task InitializeAsync(int id)
        {
            await ViewModel.LoadStatusById(id);
        }

        /// <summary>
        /// Nothing happens on appearing; all loading goes through InitializeAsync.
        /// </summary>
        public Task OnAppearingAsync()
        {
            return Task.CompletedTask;
        }

        public async void ShipmentStatusPicker_SelectedIndexChangedAsync(object sender, EventArgs e)
        {
            var changedStatus = ShipmentStatusPicker.SelectedItem;
            // A null selection, such as a cleared picker, skips the save.
            if (changedStatus != null)
            {
                await ViewModel.SaveStatusCommand(changedStatus.ToString());
            }
        }
    }

}
