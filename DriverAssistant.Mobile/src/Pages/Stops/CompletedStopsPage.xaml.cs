/*
 * Binds completed stops to an injected view model, reloads them whenever the page appears, and on
 * selection pushes a results page given the stop's load stop id.
 */
using System;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Stops
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedStopsPage : ContentPage
    {
        private INavigateService navigateService;
        private CompletedStopsViewModel ViewModel { get; set; }
        public CompletedStopsPage(CompletedStopsViewModel completedStopsViewModel, INavigateService navigateService)
        {
            InitializeComponent();
            BindingContext = ViewModel = completedStopsViewModel;
            this.navigateService = navigateService;
        }

        public async void HandleItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Null when the selection is cleared or isn't a LoadStopViewModel; then nothing is
            // pushed.
            var item = CompletedStopsList.SelectedItem as LoadStopViewModel;
            if (item != null)
            {
                await navigateService.PushAsync<CompletedStopResultsPage, int>(item.LoadStopId);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning from the results page reloads the list.
            await ViewModel.refresh();
        }
    }
}
