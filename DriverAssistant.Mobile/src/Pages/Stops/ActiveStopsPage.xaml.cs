/*
 * Binds a list page to an injected view model and forwards the page's appear and disappear events
 * to it. Selecting a list item pushes the approved-stop details page, passing the item's
 * LoadStopId.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriverAssistant.Mobile.UserControls;
using DriverAssistant.Mobile.ViewModels;
using Autofac;
using DriverAssistant.Mobile.Interfaces;

namespace DriverAssistant.Mobile.Pages.Stops
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveStopsPage : ContentPage
    {
        INavigateService navigateService;
        public ActiveStopsPage(ActiveStopsViewModel viewModel, INavigateService navigate)
        {
            InitializeComponent();
            navigateService = navigate;
            // The view model is both the binding source and kept in the private property, so the
            // lifecycle overrides can call it.
            BindingContext = ViewModel = viewModel;
        }

        private ActiveStopsViewModel ViewModel
        {
            get;
            set;
        }

        public async void HandleItemSelected(Object sender, SelectedItemChangedEventArgs e)
        {
            // Reads the list's SelectedItem rather than the event args; a cleared selection or an
            // item of another type gives null, and nothing is pushed.
            var item = ListViewActiveStops.SelectedItem as LoadStopViewModel;
            if (item != null)
            {
                await navigateService.PushAsync<ApprovedStopDetailsPage, int>(item.LoadStopId);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.OnDisappearing();
        }
    }
}
