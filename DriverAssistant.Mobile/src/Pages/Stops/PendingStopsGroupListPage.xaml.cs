using DriverAssistant.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Stops
{
    /// <summary>
    /// The loads offered to the driver; tapping one opens the page to accept or reject it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingStopsGroupListPage : ContentPage
    {
        private PendingStopsListViewModel ViewModel { get; set; }

        public PendingStopsGroupListPage(PendingStopsListViewModel pendingStopsListViewModel)
        {
            InitializeComponent();
            BindingContext = ViewModel = pendingStopsListViewModel;
        }

        /// <summary>
        /// Reloads on every appearance, so an offer answered on its page is gone on return.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.refresh();
        }

        private async void HandleItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The cleared selection arrives here as null and is skipped; clearing lets the same
            // offer be opened again.
            if (!(e.SelectedItem is PendingLoadStopsViewModel offer)) return;
            ListViewPendingStops.SelectedItem = null;
            await ViewModel.OpenOffer(offer);
        }
    }
}
