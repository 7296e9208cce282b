/*
 * Displays the driver profile page, with its compiled XAML bound to the view model handed to the
 * constructor.
 */
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage
    {
        public ProfilePage(DriverProfileViewModel driverProfileViewModel)
        {
            InitializeComponent();
            BindingContext = driverProfileViewModel;
        }
    }
}
