/*
 * Shows a list of rejected stops bound to the injected view model, reloads it each time the page
 * appears, and clears any tapped row so the list keeps no selection.
 */
using System;
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Stops
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RejectedStopsPage : ContentPage
    {
        private RejectedStopsViewModel ViewModel { get; set; }
        public RejectedStopsPage(RejectedStopsViewModel rejectedStopsViewModel)
        {
            InitializeComponent();
            // Kept in a field as well, so OnAppearing can call refresh.
            BindingContext = ViewModel = rejectedStopsViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.refresh();
        }

        private void ListViewRejectedStops_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises ItemSelected again with a null item, and this line
            // then simply sets null once more.
            if (sender is ListView lv) lv.SelectedItem = null;
        }
    }
}
