/*
 * Shows details for one approved load stop. The constructor builds a view model that fills the
 * page's two XAML containers, makes it the binding context, and adds a map header for the same
 * stop id. Each time the page appears, it hands off to the view model's async handler.
 */
using System;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.Stops
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ApprovedStopDetailsPage : ContentPage
	{
		/// <summary>
		/// Kept so OnAppearing reaches the same instance that serves as BindingContext.
		/// </summary>
		private AcceptLoadStopsViewModel acceptLoadStopsViewModel;
		public ApprovedStopDetailsPage(IDriverContext driverContext, INavigateService navigateService, IMapDirectionsService mapDirectionsService, IContainer componentContainer, IMessageService messageService, IAuthenticatedSyncService authenticate, IGeolocationServerSync geolocationServerSync, int loadStopid)
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates the named containers whose child
			// collections are passed here.
			BindingContext = acceptLoadStopsViewModel = new AcceptLoadStopsViewModel(navigateService, driverContext, messageService, loadStopid, PreSeperatorContainerComponents.Children, DuringSeperatorContainerComponents.Children, componentContainer, authenticate, geolocationServerSync);
			TopHeader.Children.Add(new Controls.MapInfoControl(driverContext, navigateService, mapDirectionsService, loadStopid));	
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await acceptLoadStopsViewModel.OnAppearingAsync();
		}
	}
}
