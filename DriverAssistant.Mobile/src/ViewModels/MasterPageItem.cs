using System.ComponentModel;
using DriverAssistant.Mobile.Models;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// One side menu entry: icon glyph, title, destination and a live count shown as a badge when
    /// above zero.
    /// </summary>
    public class MasterPageItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int count;

        public string IconSource { get; set; }

        public string Title { get; set; }

        public MenuPageNavs MenuPageNav { get; set; }

        public int Count
        {
            get { return count; }
            set
            {
                count = value;
                OnPropertyChanged(nameof(Count));
                OnPropertyChanged(nameof(ShowCount));
            }
        }

        public bool ShowCount
        {
            get { return Count > 0; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
