/*
 * Shows the terms and conditions page and binds it to itself, so the markup can open a given link
 * in the system browser or move on to phone authentication through the navigation service.
 */
using System;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsandConditionsPage : ContentPage
    {
        private readonly INavigateService navigateService;

        public TermsandConditionsPage(INavigateService navigateService)
        {
            InitializeComponent();
            // Binding to the page itself lets the markup reach ClickCommand and GotoPhoneAuthPage
            // directly.
            BindingContext = this;
            this.navigateService = navigateService;
        }

        /// <summary>
        /// The command parameter must be an absolute URL string, or the Uri constructor throws.
        /// </summary>
        public ICommand ClickCommand => new Command<string>(async (url) => await Launcher.OpenAsync(new Uri(url)));
        public ICommand GotoPhoneAuthPage => new Command(() => navigateService.SetRootPage<PhoneAuthenticatingPage>());
    }
}
