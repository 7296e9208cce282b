/*
 * Holds a bindable list of rows of type T that subclasses supply through Load, together with flags
 * for the empty message and the refresh spinner. refresh replaces the whole collection with the
 * result of Load and sets ShowEmptyMessage when that result is empty. RefreshCommand first awaits
 * TryToSyncAsync and then refresh, with IsRefreshing raised around both.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// Base of the offered, rejected and completed lists: the rows Load gives, the empty message,
    /// and pull-to-refresh, which syncs and then reloads.
    /// </summary>
    public abstract class LoadStopListViewModel<T> : IViewModel
    {
        private ObservableCollection<T> loadStopGroup = new ObservableCollection<T>();
        private bool showEmptyMessage;
        private bool isRefreshing;

        protected LoadStopListViewModel(IAuthenticatedSyncService syncService)
        {
            RefreshCommand = new Command(async () =>
            {
                IsRefreshing = true;
                try
                {
                    await syncService.TryToSyncAsync();
                    // The reload runs only after a sync that did not throw; if the sync throws,
                    // refresh is skipped.
                    await refresh();
                }
                catch
                {
                    // A failed sync or read keeps the list as it was; the spinner is reset below.
                }
                IsRefreshing = false;
            });
        }

        public ICommand RefreshCommand { get; private set; }

        public ObservableCollection<T> LoadStopGroup
        {
            get { return loadStopGroup; }
            set
            {
                loadStopGroup = value;
                OnPropertyChanged(nameof(LoadStopGroup));
            }
        }

        public bool ShowEmptyMessage
        {
            get { return showEmptyMessage; }
            set
            {
                showEmptyMessage = value;
                OnPropertyChanged(nameof(ShowEmptyMessage));
                // ifEmpty is derived from ShowEmptyMessage, so its change is raised here as well.
                OnPropertyChanged(nameof(ifEmpty));
            }
        }

        public bool ifEmpty
        {
            get { return !ShowEmptyMessage; }
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public async Task refresh()
        {
            // The collection is swapped rather than cleared, so bindings see one change for the
            // whole list.
            LoadStopGroup = new ObservableCollection<T>(await Load());
            ShowEmptyMessage = !LoadStopGroup.Any();
        }

        protected abstract Task<IEnumerable<T>> Load();
    }
}
