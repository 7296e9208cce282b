using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Base class of the page view models (named like an interface): property change
    /// notification, and the page's appearing and disappearing hooks.
    /// </summary>
    public abstract class IViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
