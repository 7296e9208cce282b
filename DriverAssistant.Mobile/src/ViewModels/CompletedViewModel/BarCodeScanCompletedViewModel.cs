/*
 * Loads one stored component by id and shows its title, description and scanned barcode text. The
 * view model is empty until LoadBarCode runs: it fetches the record, copies title and description,
 * then reads the barcode part. The description is swapped for a caption only when a scan result
 * exists.
 */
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
            // GetComponent then pulls the barcode part out of this same record.
            BaseLoadStopComponent component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            BarCodeScanComponent barCode = component.GetComponent<BarCodeScanComponent>();
            Title = component.Title;
            Description = component.Description;

            // A null result means nothing was scanned, so the configured description stays.
            Result = barCode.Result;
            // Once a barcode exists, the configured description is replaced with a fixed caption
            // above the scanned value.
            if (Result != null)
            {
                Description = "Barcode was scanned:"; 
                
                // Both names are raised after the caption swap so bound views re-read the new
                // description and the result.
                OnPropertyChanged("Result");
                OnPropertyChanged("Description");
            }

        }
    }
}
