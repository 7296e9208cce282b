/*
 * Shows one company's messages: the constructor builds a MessageViewModel from the injected
 * services and company id and binds the page to it, and each appearance asks that view model to
 * load the company's messages.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Messages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverMessagesPageDetails : ContentPage
    {
        INavigateService navigateService;
        IDriverContext driverContext;
        int companyId;

        MessageViewModel viewModel { get; set; }

        public DriverMessagesPageDetails(INavigateService navigateService, IDriverContext driverContext, int companyId)
        {
            InitializeComponent();

            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.companyId = companyId;
            
            // Keeping the same instance in viewModel lets OnAppearing call it without casting
            // BindingContext.
            BindingContext = viewModel = new MessageViewModel(driverContext, navigateService, companyId);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including returns from other pages, so the messages are
            // loaded again each time.
            await viewModel.LoadAllCompanyMessages();
        }
    }
}
