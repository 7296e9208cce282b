/*
 * Shows a settings list bound to a view model and refreshes that model every 15 seconds with a
 * timer. Each tick is posted to the main thread. When the page appears, the timer is recreated if
 * it was disposed, and a refresh runs at once. When the page disappears, the view model is
 * disposed and the timer is stopped and released. Any list selection is cleared straight away.
 */
using DriverAssistant.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        readonly SettingsViewModel settingsViewModel;

        System.Timers.Timer SettingsChecker;

        public SettingsPage(SettingsViewModel settingsViewModel)
        {
            InitializeComponent();
            // The same instance serves as the binding source and as the target of every refresh.
            BindingContext = this.settingsViewModel = settingsViewModel;
            SettingsChecker = new System.Timers.Timer();
            SettingsChecker.Elapsed += SettingsChecker_Elapsed;
            SettingsChecker.Interval = 15000;
            SettingsChecker.Enabled = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The timer is disposed when the page leaves the screen, so it starts again here.
            if (SettingsChecker == null)
            {
                SettingsChecker = new System.Timers.Timer(15000);
                SettingsChecker.Elapsed += SettingsChecker_Elapsed;
                SettingsChecker.Enabled = true;
            }
            // Calls the handler directly so the data refreshes now rather than up to 15 seconds
            // later.
            SettingsChecker_Elapsed(null, null);
        }

        private void SettingsChecker_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the refresh is posted to the main
            // thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await settingsViewModel.Refresh();
            });
        }

        public void HandleItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, and this
            // guard ends that second call.
            if (e.SelectedItem == null)
            {
                return;
            }
            ((ListView)sender).SelectedItem = null;
        }

        protected override void OnDisappearing()
        {
            settingsViewModel.Dispose();

            base.OnDisappearing();

            StopTimer();
        }

        private void StopTimer()
        {
            SettingsChecker?.Stop();
            SettingsChecker?.Dispose();
            // Setting the field to null lets OnAppearing see that a new timer must be built.
            SettingsChecker = null;
        }
    }
}
