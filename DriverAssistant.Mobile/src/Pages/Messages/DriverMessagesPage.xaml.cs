/*
 * Lists message groups by company and reloads them each time the page appears. Selecting a group
 * opens a detail page for that group's company id. The view model gets the same services as the
 * page and also serves as the binding context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Messages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverMessagesPage : ContentPage
    {
        private Interfaces.INavigateService navigateService;
        private LocalDB.IDriverContext driverContext;

        private DriverAssistant.Mobile.ViewModels.CompanyMessageViewModel ViewModel { get; set; }

        public DriverMessagesPage(Interfaces.INavigateService navigateService, LocalDB.IDriverContext driverContext)
        {
            InitializeComponent();

            this.navigateService = navigateService;
            this.driverContext = driverContext;
            // The same instance is both the binding context and ViewModel, so loading in
            // OnAppearing fills the list the XAML binds to.
            this.BindingContext = ViewModel = new DriverAssistant.Mobile.ViewModels.CompanyMessageViewModel(driverContext, navigateService);
        }

        public async void HandleItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // A cleared selection or an item that is not a MessageGroup gives null, and nothing is
            // pushed.
            var item = ListViewMessages.SelectedItem as ViewModels.Messages.MessageGroup;
            if (item != null)
            {
                await navigateService.PushAsync<DriverMessagesPageDetails, int>(item.CompanyId);
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, including the return from the detail page.
            await ViewModel.LoadMessageGroupList();
        }


    }
}
