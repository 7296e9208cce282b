/*
 * Menu page code-behind that binds its view to the supplied view model and forwards refresh
 * requests and list selections to it.
 */
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        private readonly MenuPageViewModel menuPageViewModel;

        public MenuPage(MenuPageViewModel menuPageViewModel)
        {
            InitializeComponent();

            IconImageSource = "menu.png";
            // The same instance is both the binding source and the target of later refresh and
            // selection calls.
            BindingContext = this.menuPageViewModel = menuPageViewModel;
        }

        public void RefreshData()
        {
            menuPageViewModel.Refresh();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Returns early on null, such as a cleared selection, or on any non-MasterPageItem
            // object.
            if (!(e.SelectedItem is MasterPageItem item)) return;

            menuPageViewModel.OnItemSelected(item);
        }
    }
}
