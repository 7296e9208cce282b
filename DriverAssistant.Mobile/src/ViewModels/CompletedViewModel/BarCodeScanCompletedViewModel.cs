using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.ViewModels.Components;
using System.Threading.Tasks;
using SQLite;
using DriverAssistant.Contracts.Shared.Components;

namespace DriverAssistant.Mobile.ViewModels.CompletedViewModel
{
    /// <summary>
    /// Read-only view of a completed barcode scan.
    /// </summary>
    public class BarCodeScanCompletedViewModel : BaseComponentViewModel
    {
        private IDriverContext driverContext { get; set; }

        public BarCodeScanCompletedViewModel(IDriverContext driverContext)
        {
            this.driverContext = driverContext;
        }

        string _Result;

        public string Result
        {
            get
            {
                return _Result;
            }
            set
            {
                _Result = value;
                OnPropertyChanged("Result");
            }
        }

        public async Task LoadBarCode(int componentId)
        {
            BaseLoadStopComponent component1 = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            BarCodeScanComponent component2 = component1.GetComponent<BarCodeScanComponent>();
            Title = component1.Title;
            Description = component1.Description;

            Result = component2.Result;
            // Once a barcode exists, the configured description is replaced with a fixed caption
            // above the scanned value.
            if (Result != null)
            {
                Description = "Barcode was scanned:"; 
                
                OnPropertyChanged("Result");
                OnPropertyChanged("Description");
            }

        }
    }
}
