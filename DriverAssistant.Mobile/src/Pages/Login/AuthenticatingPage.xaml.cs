/*
 * Shows authentication progress while an SMS code is awaited. The constructor starts the SMS
 * retriever and reports whether the wait started, or why it failed, through the view model's
 * StatusText. While the page is visible, each received code event is written into the view model's
 * Password. Once the bound text holds exactly six digits, authentication is attempted.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models.Messages;
using DriverAssistant.Mobile.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Login
{
    [ XamlCompilation( XamlCompilationOptions.Compile ) ]
    public partial class AuthenticatingPage : ContentPage
    {
        /// <summary>
        /// Kept so OnDisappearing unsubscribes from the same messenger that OnAppearing subscribed
        /// on.
        /// </summary>
        private readonly IMessagingCenter messagingCenter;
        private readonly AuthenticationViewModel authenticationViewModel;

        public AuthenticatingPage( AuthenticationViewModel authenticationViewModel,
                               IMessagingCenter messagingCenter, ISMSRetrieverClient sMSRetrieverClient )
        {
            InitializeComponent();
            // The view model is both the binding source and the target of status and code updates.
            BindingContext = this.authenticationViewModel = authenticationViewModel;
            this.messagingCenter = messagingCenter;
            sMSRetrieverClient.Start( () => { this.authenticationViewModel.StatusText = "Waiting on code"; },
                                      er => { this.authenticationViewModel.StatusText = "Failure on code wait start " + er; } );
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed on each appearing, since leaving the screen unsubscribes.
            messagingCenter.Subscribe<SMSCodeReceivedEvent>( this, SMSCodeReceivedEvent.name, a =>
            {
                this.authenticationViewModel.Password = a.Code;
            } );
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscription in OnAppearing, so codes arriving while the page is
            // hidden are not written.
            messagingCenter.Unsubscribe<SMSCodeReceivedEvent>( this, SMSCodeReceivedEvent.name );
        }

        private async void AutoFillControl_TextChanged( object sender, TextChangedEventArgs e )
        {
            // Only digits are counted, so "12-34-56" triggers authentication, while "12345" or
            // "1234567" does not.
            if( !string.IsNullOrWhiteSpace( authenticationViewModel.Password ) )
                if( authenticationViewModel.Password.Count( a => char.IsDigit( a ) ) == 6 )
                    await authenticationViewModel.TryAuthenticate();
        }
    }
}
