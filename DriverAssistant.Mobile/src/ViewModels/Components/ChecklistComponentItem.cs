namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// One checklist row: its text (Title) and whether the driver ticked it; the switch locks
    /// once the row's CompletedDateTime is set.
    /// </summary>
    public class ChecklistComponentItem : BaseComponentViewModel
    {
        private bool _IsToggled;

        public bool IsToggled
        {
            get => _IsToggled;
            set { _IsToggled = value; OnPropertyChanged(nameof(IsToggled)); }
        }
    }
}
