/*
 * Edits the driver's licence state, licence number and DOT number and writes them to the first
 * Driver row in local storage. The constructor reads that row and fills the bound properties. It
 * formats the phone number for display and matches the stored state abbreviation against
 * UsState.All. SaveAsync reads the row again and copies the edited values back. It marks the row
 * Dirty, saves it, starts a background sync when a row was written and then shows a confirmation
 * alert.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// The driver's profile: phone number (read only), licence state and number, DOT number.
    /// Save stores them on the Driver row marked Dirty; the company sync uploads it.
    /// </summary>
    public class DriverProfileViewModel : IViewModel
    {
        private readonly IDriverContext driverContext;
        private readonly IAuthenticatedSyncService authenticateService;
        private readonly IMessageService messageService;

        public DriverProfileViewModel(IDriverContext driverContext, IAuthenticatedSyncService authenticate, IMessageService message)
        {
            this.driverContext = driverContext;
            this.authenticateService = authenticate;
            this.messageService = message;
            SaveCommand = new Command(async () => await SaveAsync());

            // Only the first Driver row is used, both here and in SaveAsync.
            var driver = driverContext.Query<Driver>().FirstOrDefault();
            DriverPhoneNumber = FormattingUtility.FormatPhoneNumber(driver.DriverPhoneNumber);
            // A stored abbreviation that is missing from the list, or no abbreviation at all,
            // leaves SelectedState null, so the picker starts with nothing selected.
            SelectedState = States.FirstOrDefault(a => a.Abbreviation == driver.DriversLicenseState);
            DriversLicenseNumber = driver.DriversLicenseNumber;
            DOTNumber = driver.DOTNumber;
        }

        public string DriverPhoneNumber { get; }

        /// <summary>
        /// Every instance exposes the same static list, and the constructor chooses SelectedState
        /// from it.
        /// </summary>
        public List<UsState> States { get; } = UsState.All;

        private UsState _selectedState;

        public UsState SelectedState
        {
            get { return _selectedState; }
            set
            {
                _selectedState = value;
                OnPropertyChanged(nameof(SelectedState));
            }
        }

        private string _driversLicenseNumber;

        public string DriversLicenseNumber
        {
            get { return _driversLicenseNumber; }
            set
            {
                _driversLicenseNumber = value;
                OnPropertyChanged(nameof(DriversLicenseNumber));
            }
        }

        private string _dotNumber;

        public string DOTNumber
        {
            get { return _dotNumber; }
            set
            {
                _dotNumber = value;
                OnPropertyChanged(nameof(DOTNumber));
            }
        }

        public ICommand SaveCommand { get; private set; }

        private async Task SaveAsync()
        {
            var driver = driverContext.Query<Driver>().FirstOrDefault();
            // With no state picked, the stored licence state becomes null.
            driver.DriversLicenseState = SelectedState?.Abbreviation;
            driver.DriversLicenseNumber = DriversLicenseNumber;
            driver.DOTNumber = DOTNumber;
            driver.Dirty = true;
            if (await driverContext.UpdateAsync(driver) != 0)
            {
                authenticateService.TryToSyncFireandForget();
            }
            // This alert appears whether or not the update wrote a row.
            await messageService.DisplayAlert("Profile", "Your profile was saved.", "OK");
        }
    }

    /// <summary>
    /// A US state (or DC) for the licence state picker; the abbreviation is what is stored.
    /// </summary>
    public class UsState
    {
        public string Name { get; set; }

        public string Abbreviation { get; set; }

        /// <summary>
        /// Each entry is a two-letter abbreviation, one space, then the name. For example, "NY New
        /// York" gives Abbreviation "NY" and Name "New York".
        /// </summary>
        public static readonly List<UsState> All = new[]
        {
            "AL Alabama", "AK Alaska", "AZ Arizona", "AR Arkansas", "CA California", "CO Colorado",
            "CT Connecticut", "DE Delaware", "DC District of Columbia", "FL Florida", "GA Georgia",
            "HI Hawaii", "ID Idaho", "IL Illinois", "IN Indiana", "IA Iowa", "KS Kansas", "KY Kentucky",
            "LA Louisiana", "ME Maine", "MD Maryland", "MA Massachusetts", "MI Michigan", "MN Minnesota",
            "MS Mississippi", "MO Missouri", "MT Montana", "NE Nebraska", "NV Nevada", "NH New Hampshire",
            "NJ New Jersey", "NM New Mexico", "NY New York", "NC North Carolina", "ND North Dakota",
            "OH Ohio", "OK Oklahoma", "OR Oregon", "PA Pennsylvania", "RI Rhode Island",
            "SC South Carolina", "SD South Dakota", "TN Tennessee", "TX Texas", "UT Utah", "VT Vermont",
            "VA Virginia", "WA Washington", "WV West Virginia", "WI Wisconsin", "WY Wyoming"
        }.Select(a => new UsState { Abbreviation = a.Substring(0, 2), Name = a.Substring(3) }).ToList();
    }
}
