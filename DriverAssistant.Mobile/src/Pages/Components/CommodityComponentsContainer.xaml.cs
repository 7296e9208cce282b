/*
 * Shows commodity items for a load stop component, binding the view to the injected view model and
 * loading items through it when initialized and again each time it appears.
 */
using DriverAssistant.Mobile.ViewModels.Components;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommodityComponentsContainer : ContentView, IInitializeAsync
    {
        CommodityComponentViewModel ViewModel;

        /// <summary>
        /// Kept so OnAppearingAsync can reload the same items; it stays 0 until InitializeAsync
        /// runs.
        /// </summary>
        int loadStopComponentId;

        public CommodityComponentsContainer(CommodityComponentViewModel commodityComponentViewModel)
        {
            InitializeComponent();
            BindingContext = ViewModel = commodityComponentViewModel;
        }

        public async Task InitializeAsync(int loadStopComponentId)
        {
            this.loadStopComponentId = loadStopComponentId;
            await ViewModel.LoadCommodityItems(loadStopComponentId);
        }

        public async Task OnAppearingAsync()
        {
            await ViewModel.LoadCommodityItems(loadStopComponentId);
        }
    }
}
