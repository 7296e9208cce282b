/*
 * Loads a barcode component from local storage into bindable fields and opens the scanner page for
 * it. LoadBarCodeById has to run first, because it records the componentId that ScanCommand sends
 * to CustomScanPage; until then the command passes 0. This view model never writes the component.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Controls;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// View model for the barcode tile on a stop: shows the scanned value and opens the scanner
    /// page, which stores the result.
    /// </summary>
    public class BarCodeScanViewModel : BaseComponentViewModel
    {
        private readonly IDriverContext driverContext;
        /// <summary>
        /// Set by LoadBarCodeById and read by ScanCommand each time the command runs.
        /// </summary>
        private int componentId;
        private string _Result;

        public string Result
        {
            get => _Result;
            set { _Result = value; OnPropertyChanged(nameof(Result)); }
        }

        public ICommand ScanCommand { get; private set; }

        public BarCodeScanViewModel(INavigateService navigateService, IDriverContext driverContext)
        {
            this.driverContext = driverContext;
            // The lambda reads componentId when it runs, not when it is built, so a later load
            // changes which component the scanner page receives.
            ScanCommand = new Command(async () => await navigateService.PushAsync<CustomScanPage, int>(componentId));
        }

        public async Task LoadBarCodeById(int id)
        {
            componentId = id;
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            Title = component.Title;
            Description = component.Description;
            BaseComponentId = component.LoadStopComponentId;
            CompletedDateTime = component.ClientCompletedDateTimeOffset;
            Result = component.GetComponent<BarCodeScanComponent>().Result;
        }
    }
}
