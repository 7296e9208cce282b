/*
 * Shows an edit page for one commodity item, binding its controls to the view model passed in and
 * loading that model's component information whenever the page appears.
 */
using DriverAssistant.Mobile.ViewModels.Components;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Stops
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommodityEditPage : ContentPage
	{
        private CommodityItemComponentViewModel ViewModel;
        public CommodityEditPage (CommodityItemComponentViewModel commodityItemComponentViewModel)
		{
			InitializeComponent ();

            BindingContext = ViewModel = commodityItemComponentViewModel;
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on each appearance, not just the first, so the data is reloaded whenever the
            // user returns to this page.
            await ViewModel.LoadItemComponentInformation();
        }
    }
}
