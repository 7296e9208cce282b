/*
 * Shows a finished shipment-status step as read-only data. InitializeAsync loads the stop
 * component by id and walks LoadStop, then LoadStopGroup, then Company to reach that company's
 * shipment statuses. It then publishes the title, description, status list and recorded result as
 * properties. The view binds to itself, so the caller constructs it with a driver context and then
 * awaits InitializeAsync before any values appear.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Controls;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.UserControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShipmentStatusComponentsContainerCompleted : ContentView, Pages.Components.IInitializeAsync
    {
        public IDriverContext driverContext { get; private set; }
        /// <summary>
        /// The setters raise OnPropertyChanged so that bound labels refresh when InitializeAsync
        /// fills the values after construction.
        /// </summary>
        public string Title { get { return _Title; } set { _Title = value; OnPropertyChanged(nameof(Title)); } }
        public string Description { get { return _Description; } set { _Description = value; OnPropertyChanged(nameof(Description)); } }
        public IEnumerable<string> CompanyShipmentStatuses { get; set; }
        public string Result { get { return _Result; } set { _Result = value; OnPropertyChanged(nameof(Result)); } }
        string _Title = string.Empty, _Description = string.Empty, _Result;
        public ShipmentStatusComponentsContainerCompleted(IDriverContext driver)
        {
            this.driverContext = driver;
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this control's own properties.
            BindingContext = this;

            InitializeComponent();
        }
        public async Task InitializeAsync(int id)
        {
            // The base record holds the shared title, description and LoadStopId; GetComponent
            // takes the typed shipment-status data out of it.
            var baseComponent = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            var component = baseComponent.GetComponent<ShipmentStatusChangeComponent>();
            Title = baseComponent.Title;
            Description = baseComponent.Description;

            // Each lookup needs the id returned by the one before it, so these three awaits run
            // one after another.
            var loadStop = await driverContext.GetAsync<LoadStop>(baseComponent.LoadStopId);
            var loadStopGroup = await driverContext.GetAsync<LoadStopGroup>(loadStop.LoadStopGroupId);
            var company = await driverContext.GetAsync<Company>(loadStopGroup.CompanyId);

            CompanyShipmentStatuses = company.ShipmentStatus;
            Result = component.Result;
        }

        /// <summary>
        /// Nothing is refreshed on appearing, because all data is loaded once in InitializeAsync.
        /// </summary>
        public Task OnAppearingAsync()
        {
            return Task.CompletedTask;
        }
    }
}
