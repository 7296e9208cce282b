/*
 * Fills the picker with whole degrees and presets it to the newest stored reading; the range list
 * stays empty until SetRangeOfTemperature runs. The Save command runs ExecuteSaveTemperatureAsync.
 * With a value picked, it inserts a new Temperature row stamped with the current time, closes the
 * modal and then starts a sync without awaiting it. With nothing picked, it shows an alert and
 * leaves the modal open. SaveCommandRunning is shared between taps so only one save runs at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// The temperature entry modal: a picker of whole degrees Fahrenheit, preset to the newest
    /// reading; Save stores a reading, closes the modal and syncs.
    /// </summary>
    public class TemperatureViewModel : IViewModel
    {
        private readonly INavigateService navigateService;
        private readonly IDriverContext driverContext;
        private readonly IAuthenticatedSyncService authenticateService;
        private readonly IMessageService messageService;

        /// <summary>
        /// The Temperature component carries no limits, so the picker offers one fixed range.
        /// </summary>
        private const int MinTemperature = -30;
        private const int MaxTemperature = 100;

        private bool SaveCommandRunning;

        public ICommand SaveTemperature { get; private set; }

        public TemperatureViewModel(INavigateService navigateService, IDriverContext driverContext, IAuthenticatedSyncService authenticate, IMessageService message)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.authenticateService = authenticate;
            this.messageService = message;
            SaveTemperature = new Command(async () => await ExecuteSaveTemperatureAsync());
        }

        private List<int> _temperatureRange = new List<int>();

        public List<int> TemperatureRange
        {
            get { return _temperatureRange; }
            set
            {
                _temperatureRange = value;
                OnPropertyChanged(nameof(TemperatureRange));
            }
        }

        private int? _temperature;

        public int? Temperature
        {
            get { return _temperature; }
            set
            {
                _temperature = value;
                OnPropertyChanged(nameof(Temperature));
            }
        }

        /// <summary>
        /// The range is set before the selection: a new picker list clears the picker's selection.
        /// </summary>
        public async Task SetRangeOfTemperature()
        {
            // Count is 100 - (-30) + 1 = 131, so the list runs from -30 through 100 inclusive.
            TemperatureRange = Enumerable.Range(MinTemperature, MaxTemperature - MinTemperature + 1).ToList();
            // The row with the highest TemperatureId counts as newest; with no rows, last is null
            // and Temperature becomes null, leaving nothing selected.
            var last = await driverContext.QueryAsync<Models.Temperature>().OrderByDescending(a => a.TemperatureId).FirstOrDefaultAsync();
            Temperature = last?.Temp;
        }

        private async Task ExecuteSaveTemperatureAsync()
        {
            //Prevents double taps
            if (SaveCommandRunning)
            {
                return;
            }
            // Set before the first await, so a second tap during the insert or the modal pop
            // returns above.
            SaveCommandRunning = true;
            if (Temperature.HasValue)
            {
                await driverContext.InsertAsync(new Models.Temperature { Temp = Temperature.Value, CompletedDateTimeOffset = DateTimeOffset.Now });
                // The modal closes before the sync starts, and the sync is not awaited, so the
                // driver is not kept waiting on it.
                await navigateService.PopModalAsync();
                authenticateService.TryToSyncFireandForget();
            }
            else
            {
                await messageService.DisplayAlert("Error", "Please select a temperature.", "OK");
            }
            SaveCommandRunning = false;
        }
    }
}
