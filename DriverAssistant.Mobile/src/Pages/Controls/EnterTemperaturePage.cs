/*
 * Shows a white page for entering a temperature, bound to a TemperatureViewModel supplied by the
 * caller, which reloads its temperature range each time the page appears.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EnterTemperaturePage : ContentPage
	{
        TemperatureViewModel ViewModel;
		public EnterTemperaturePage (TemperatureViewModel temperatureViewModel)
		{

			InitializeComponent ();
            BackgroundColor = Color.White;
            BindingContext = ViewModel = temperatureViewModel;
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The page is already visible while this awaits, and the range is fetched again on
            // every appearance.
            await ViewModel.SetRangeOfTemperature();
        }

        
    }
}
