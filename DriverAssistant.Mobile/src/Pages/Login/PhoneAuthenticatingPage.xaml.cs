/*
 * A XAML content page that shows the phone-number verification step, with its bindings resolved
 * against a view model supplied by whoever creates the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriverAssistant.Mobile.UserControls;
using DriverAssistant.Mobile.ViewModels;

namespace DriverAssistant.Mobile.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneAuthenticatingPage : ContentPage
    {
        public PhoneAuthenticatingPage(PhoneNumberVerificationViewModel phoneNumberVerificationViewModel)
        {
            InitializeComponent();
            // Controls built by the XAML inherit this context.
            BindingContext = phoneNumberVerificationViewModel;
        }
    }
}
