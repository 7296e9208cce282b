/*
 * Sets up a page for the stop given by loadStopid by passing the services and that id to a new
 * ApprovalDetailViewModel, which becomes the page's binding context, and then adding a
 * MapInfoControl for the same stop to the header.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Pages.Controls;
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Stops
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApprovalDetailPage : ContentPage
    {
        public ApprovalDetailPage(INavigateService navigateService, IDriverContext driverContext, IMapDirectionsService mapDirectionsService, IMessageService message, IAuthenticatedSyncService authenticate, IAuthenticatedAcceptService acceptService, int loadStopid)
        {
            InitializeComponent();

            this.BindingContext = new ApprovalDetailViewModel(navigateService, driverContext, message, authenticate, acceptService, loadStopid);

            // This must come after InitializeComponent, because that call creates the XAML-named
            // TopHeader element.
            TopHeader.Children.Add(new MapInfoControl(driverContext, navigateService, mapDirectionsService, loadStopid));
        }
    }
}
