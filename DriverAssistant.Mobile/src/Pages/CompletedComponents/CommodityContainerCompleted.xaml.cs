/*
 * Shows a completed commodity step as a read-only Xamarin.Forms view. The constructor builds the
 * XAML and makes a CommodityCompletedViewModel the binding context. InitializeAsync then records
 * the component id and has that view model load the commodity items, so it must run after
 * construction for items to show. Appearing and item selection do no work.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.Pages.CompletedComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommodityContainerCompleted : ContentView, IInitializeAsync
    {
        private double _HeightRequestManualt = 0;
        private IEnumerable<string> _Result;
        public IDriverContext driverContext { get; private set; }
        public int? componentId { get; set; }

        public int LoadStopComponentId { get; set; }

        private string _DisplayHeaderTitle { get; set; }
        /// <summary>
        /// These setters raise OnPropertyChanged with the property name as a literal string, so
        /// renaming a property without updating its string stops bindings from seeing changes.
        /// </summary>
        public string DisplayHeaderTitle { get => _DisplayHeaderTitle; set { _DisplayHeaderTitle = value; OnPropertyChanged("DisplayHeaderTitle"); } }
        public double HeightRequestManual { get => _HeightRequestManualt; set { _HeightRequestManualt = value; OnPropertyChanged("HeightRequestManual"); } }
        public IEnumerable<string> Result { get => _Result; set { _Result = value; OnPropertyChanged("Result"); } }
        public CommodityComponent commodityComponent { get; set; }
        public ObservableCollection<CommodityItem> CommodityItems { get; set; }
        private bool _CanEdit;
        public bool CanEdit { get => _CanEdit; set { _CanEdit = value; OnPropertyChanged("CanEdit"); } }
        private CommodityCompletedViewModel ViewModel;
        private int commodityid ;
        public CommodityContainerCompleted(IDriverContext driver)
        {
            InitializeComponent();
            driverContext = driver;
            // One instance goes to both the field and BindingContext, so XAML bindings without an
            // explicit source resolve against the view model rather than this view's own
            // properties.
            BindingContext = ViewModel = new CommodityCompletedViewModel(driver);


        }
        public async Task InitializeAsync(int componentId)
        {
            // The id is stored before the awaited load, so it is set even if loading throws.
            commodityid = componentId;
            await ViewModel.LoadCommodityItems(componentId);
        }

        public Task OnAppearingAsync()
        {
            // Returns an already completed task because nothing needs refreshing when the view
            // appears.
            return Task.CompletedTask;
        }
        /// <summary>
        /// Selection does nothing because the completed step is read-only.
        /// </summary>
        public async void HandleItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            await Task.CompletedTask;
        }
    }
}
