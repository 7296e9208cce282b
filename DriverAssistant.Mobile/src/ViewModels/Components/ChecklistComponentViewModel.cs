/*
 * Shows a checklist component as one switch per entry and writes the ticked entries back to local
 * storage. LoadListById reads the component, keeps its id and builds Items, ticking an entry when
 * its title appears in the stored result. SaveList reads the component again by that id and
 * replaces the result. It stamps the completion time, marks the row Dirty and saves it, then
 * starts a background sync when a row was written. A running flag drops taps that arrive while a
 * save is still awaiting.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// View model for a checklist: one switch per item; Save stores the ticked items as the
    /// component's result.
    /// </summary>
    public class ChecklistComponentViewModel : BaseComponentViewModel
    {
        private readonly IDriverContext driverContext;
        private readonly IMessageService messageService;
        private readonly IAuthenticatedSyncService authenticateService;
        private int componentId;
        /// <summary>
        /// True from the start of SaveList until just before the alert, so a second tap in that
        /// window does nothing.
        /// </summary>
        private bool SaveCommandRunning;

        public ObservableCollection<ChecklistComponentItem> Items { get; private set; } = new ObservableCollection<ChecklistComponentItem>();

        public ICommand SaveListButton { get; private set; }

        public ChecklistComponentViewModel(IDriverContext driverContext, IMessageService message, IAuthenticatedSyncService authenticate)
        {
            this.driverContext = driverContext;
            this.messageService = message;
            this.authenticateService = authenticate;
            SaveListButton = new Command(async () => await SaveList());
        }

        public async Task LoadListById(int id)
        {
            componentId = id;
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            var checklist = component.GetComponent<ChecklistComponent>();
            Title = component.Title;
            Description = component.Description;
            BaseComponentId = component.LoadStopComponentId;
            CompletedDateTime = component.ClientCompletedDateTimeOffset;
            // Entries are matched to the stored result by title, so two entries with the same
            // title are ticked or cleared together. For example, entries A, B and C with a stored
            // result of [B] give switches that are off, on and off.
            Items = new ObservableCollection<ChecklistComponentItem>(checklist.Items.Select(e => new ChecklistComponentItem
            {
                Title = e,
                IsToggled = checklist.Result != null && checklist.Result.Contains(e),
                CompletedDateTime = CompletedDateTime
            }));
            // Items is replaced rather than refilled, so the binding has to be told that the
            // property changed.
            OnPropertyChanged(nameof(Items));
        }

        /// <summary>
        /// Stores the titles of the ticked items (none ticked is a valid answer) and locks the
        /// switches.
        /// </summary>
        public async Task SaveList()
        {
            if (!SaveCommandRunning)
            {
                SaveCommandRunning = true;
                // The row is read again instead of reusing the loaded one, so the save starts from
                // what is stored now.
                var component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
                var checklist = component.GetComponent<ChecklistComponent>();
                checklist.Result = Items.Where(e => e.IsToggled).Select(e => e.Title).ToList();
                component.SetComponent(checklist);
                // One timestamp is shared by the stored row, the view model and, below, every
                // item, so all switches show the same completion time.
                component.ClientCompletedDateTimeOffset = CompletedDateTime = DateTimeOffset.Now;
                component.Dirty = true;
                foreach (var item in Items)
                {
                    item.CompletedDateTime = CompletedDateTime;
                }
                // The sync starts only when the update wrote something, and it is not awaited.
                if (await driverContext.UpdateAsync(component) != 0)
                {
                    authenticateService.TryToSyncFireandForget();
                }
                // The flag is cleared before the alert is awaited, so another save can start while
                // the message is open.
                SaveCommandRunning = false;
                if (!string.IsNullOrEmpty(component.PostCompletedMessage))
                {
                    await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
                }
            }
        }
    }
}
