using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// View model of a completed stop's results page: whether the Before Drop and During Drop
    /// sections have anything to show. The page itself fills the sections.
    /// </summary>
    public class CompletedStopsResultsViewModel : IViewModel
    {
        private bool _ShowPreStuffCompleted;
        private bool _ShowDuringStuffCompleted;

        public bool ShowPreStuffCompleted
        {
            get => _ShowPreStuffCompleted;
            set { _ShowPreStuffCompleted = value; OnPropertyChanged(nameof(ShowPreStuffCompleted)); }
        }

        public bool ShowDuringStuffCompleted
        {
            get => _ShowDuringStuffCompleted;
            set { _ShowDuringStuffCompleted = value; OnPropertyChanged(nameof(ShowDuringStuffCompleted)); }
        }

        public CompletedStopsResultsViewModel(INavigateService navigateService, IDriverContext driverContext)
        {
        }
    }
}
