/*
 * Keeps the list of accessorial names on one load-stop component and the picker of names that can
 * still be added. LoadAccessorials must run first. It stores the component id that every other
 * method reads, and it walks from the component to its stop, stop group and company. It then
 * splits the company's names into chosen items and picker options. Add and Delete each reload the
 * component, change its stored list, write it back, and move the name between the two collections.
 * Save copies the whole on-screen list into the component, stamps completion and asks for a
 * background sync.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
namespace DriverAssistant.Mobile.ViewModels.Components
{
    public class AccessorialComponentViewModel : BaseComponentViewModel
    {
        private INavigateService navigateService { get; set; }
        private IDriverContext driverContext { get; set; }
        private IMessageService messageService { get; set; }
        /// <summary>
        /// Set only by LoadAccessorials; Save, Add and Delete fetch the component by this id, so
        /// they depend on a load having happened first.
        /// </summary>
        private int componentId { get; set; }

        public ICommand AddAccessorialCommand { get; private set; }
        public ICommand DeleteAccessorial { get; private set; }
        public ICommand SaveAccessorials { get; private set; }

        /// <summary>
        /// Names already on the component; a name leaves PickerAccessorials when it is added here
        /// and goes back when it is deleted.
        /// </summary>
        public ObservableCollection<string> AccessorialItems { get; set; }
        public ObservableCollection<string> PickerAccessorials { get; set; }

        private string _PickerValue;

        public string PickerValue
        {
            get => _PickerValue;
            set
            {
                // Change notification fires only when the value actually differs, so setting the
                // same selection twice raises one event.
                if (_PickerValue != value)
                {
                    _PickerValue = value;
                    OnPropertyChanged(nameof(PickerValue));
                }
            }
        }

        private readonly IAuthenticatedSyncService authenticateService;

        public AccessorialComponentViewModel(INavigateService navigateService, IDriverContext driverContext,
                IMessageService message, IAuthenticatedSyncService authenticate)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.messageService = message;
            this.authenticateService = authenticate;

            // Command<string> hands the command parameter to the delete as the accessorial name.
            DeleteAccessorial = new Command<string>(async (Name) => { await DeleteAccessorialFunction(Name); });
            SaveAccessorials = new Command(async () => { await SaveAccessorialsFunction(); });
        }

        public async Task SaveAccessorialsFunction()
        {
            var component = await driverContext.GetAsync<Models.BaseLoadStopComponent>(componentId);
            var accessorial = component.GetComponent<AccessorialsComponent>();
            // A new List is built from the observable collection, so the component stores its own
            // list rather than the collection bound to the screen.
            accessorial.Accessorials = new List<string>(AccessorialItems);
            component.SetComponent(accessorial);
            // Completion time carries the phone's local offset and is mirrored into
            // CompletedDateTime for display.
            component.ClientCompletedDateTimeOffset = DateTimeOffset.Now;
            component.Dirty = true;
            CompletedDateTime = component.ClientCompletedDateTimeOffset;
            
            // Sync is requested only when UpdateAsync reports a nonzero count; it is called
            // without awaiting, so the alert below does not wait on it.
            if (await driverContext.UpdateAsync(component) != 0)
            {
                authenticateService.TryToSyncFireandForget();
            }

            if (!string.IsNullOrEmpty(component.PostCompletedMessage))
            {
                await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
            }
        }

        public async Task DeleteAccessorialFunction(string Name)
        {
            // The selected name is appended to the question; nothing changes unless the user picks
            // Delete.
            var option = await messageService.DisplayAlert("Delete Accessorial", "Are you sure you want to delete the selected item? " + Name, "Delete", "Cancel");
            if (option == true)
            {
                var component = await driverContext.GetAsync<Models.BaseLoadStopComponent>(componentId);
                var accessorialComponent = component.GetComponent<AccessorialsComponent>();

                var accessorialList = accessorialComponent.Accessorials.ToList();
                // Stored entries are matched case-insensitively, so deleting "Detention" also
                // drops "detention". The screen collection below removes only the first entry that
                // is exactly equal.
                accessorialList.RemoveAll(e => e.Equals(Name, StringComparison.OrdinalIgnoreCase));
                accessorialComponent.Accessorials = accessorialList;

                component.SetComponent(accessorialComponent);

                await driverContext.UpdateAsync(component);

                AccessorialItems.Remove(Name);
                // Returning the name to the picker lets it be chosen again.
                PickerAccessorials.Add(Name);
            }
        }

        public async void AddAccessorialFunction(string newPickerVal)
        {
            // A null or empty picker value is ignored and nothing is read or written.
            if (!string.IsNullOrEmpty(newPickerVal))
            {
                var component = await driverContext.GetAsync<Models.BaseLoadStopComponent>(componentId);
                var accessorialComponent = component.GetComponent<AccessorialsComponent>();

                var accessorialList = accessorialComponent.Accessorials.ToList();
                // No duplicate check is made here; removing the name from the picker below is what
                // keeps it from being offered twice.
                accessorialList.Add(newPickerVal);
                accessorialComponent.Accessorials = accessorialList;

                component.SetComponent(accessorialComponent);

                await driverContext.UpdateAsync(component);

                AccessorialItems.Add(newPickerVal);
                PickerAccessorials.Remove(newPickerVal);
            }
        }

        public async Task LoadAccessorials(int componentId)
        {
            this.componentId = componentId;
            
            var component = await driverContext.GetAsync<Models.BaseLoadStopComponent>(componentId);
            var accessorialComponent = component.GetComponent<AccessorialsComponent>();
            
            Description = component.Description;
            Title = component.Title;

            BaseComponentId = component.LoadStopComponentId;

            // Each lookup uses an id from the previous record: component to stop, stop to group,
            // group to company.
            var stop = await driverContext.GetAsync<LoadStop>(component.LoadStopId);
            var stopGroup = await driverContext.GetAsync<LoadStopGroup>(stop.LoadStopGroupId);
            var company = await driverContext.GetAsync<Models.Company>(stopGroup.CompanyId);

            var accessorialList = accessorialComponent.Accessorials;
            // Company names minus those already chosen, compared with case-sensitive ==, in
            // company order; company {Detention, Lumper, TONU} with chosen {Lumper} gives picker
            // {Detention, TONU}.
            var pickerAccessorialList = company.Accessorials.ToList().Where(item => !accessorialList.ToList().Any(item2 => item2 == item));

            PickerAccessorials = new ObservableCollection<string>(pickerAccessorialList);
            AccessorialItems = new ObservableCollection<string>(accessorialList);

            CompletedDateTime = component.ClientCompletedDateTimeOffset;

            // Both collections were replaced with new instances, and their setters raise no
            // notification, so bindings are told here.
            OnPropertyChanged(nameof(AccessorialItems));
            OnPropertyChanged(nameof(PickerAccessorials));
        }
    }
}
