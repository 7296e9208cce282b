/*
 * Handles a free-text step, where the driver types a value that is stored as the component's
 * result. LoadTextTableById must run first. It keeps the component id, copies the title,
 * description, completion time and any earlier result, and takes the validation type that selects
 * the on-screen keyboard. The save command rejects blank or whitespace-only input. Otherwise it
 * reloads the component, writes Result into it, and stamps it completed and dirty. It then
 * persists the component, starts a background sync when a row changed, and shows any
 * post-completion message.
 */
using System;
using Xamarin.Forms;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Contracts.Shared.Components;
using SQLite;
using DriverAssistant.Mobile.LocalDB;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    public class TextFieldComponentViewModel : BaseComponentViewModel
    {
        private INavigateService navigateService { get; set; }

        private IDriverContext driverContext { get; set; }

        private IMessageService messageService { get; set; }

        /// <summary>
        /// Taken from the component on load; KeyboardType follows it.
        /// </summary>
        private ValidationType _ValidationType { get; set; }
        private string _Result = string.Empty;

        public string Result
        {
            get
            {
                return _Result;
            }
            set { _Result = value; OnPropertyChanged("Result"); }
        }

        /// <summary>
        /// Computed from _ValidationType on every read and has no setter, so it changes on screen
        /// only when its change is raised explicitly.
        /// </summary>
        public Keyboard KeyboardType
        {
            get
            {
                switch (_ValidationType)
                {
                    //  Numbers only.
                    case ValidationType.Number:
                        return Keyboard.Numeric;

                    //  Phone number pattern.
                    case ValidationType.Phone:
                        return Keyboard.Telephone;

                    //  Validation type none.
                    default:
                        return Keyboard.Default;
                }
            }
        }

        public ICommand SaveComponentResultCommand { get; private set; }

        /// <summary>
        /// Zero until LoadTextTableById runs; the save reads the record with this id.
        /// </summary>
        int componentId;

        private IAuthenticatedSyncService authenticateService;

        bool SaveCommandRunning;

        public TextFieldComponentViewModel(INavigateService navigateService, IDriverContext driverContext, IMessageService message
            , IAuthenticatedSyncService authenticate)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            messageService = message;
            authenticateService = authenticate;
            SaveComponentResultCommand = new Xamarin.Forms.Command(async () => await ExecuteSaveComponentResultCommandAsync());
        }


        public async Task LoadTextTableById(int componentId)
        {

            this.componentId = componentId;
            BaseLoadStopComponent component = await driverContext.GetAsync<BaseLoadStopComponent>(this.componentId);
            
            TextFieldComponent textField = component.GetComponent<TextFieldComponent>();
  
            CompletedDateTime = component.ClientCompletedDateTimeUtc;
            Title = component.Title;
            Description = component.Description;
            Result = textField.Result;
            _ValidationType = textField.ValidationType;
            // Raised after _ValidationType changes so the entry switches keyboard, because the
            // validation type itself is not bindable.
            OnPropertyChanged(nameof(KeyboardType));
            BaseComponentId = component.LoadStopComponentId;
        }

        public async Task ExecuteSaveComponentResultCommandAsync()
        {
            if (!SaveCommandRunning)
            {
                //Prevents double taps
                SaveCommandRunning = true;
                // Whitespace-only input counts as empty and gets the error alert instead of being
                // saved.
                if (!string.IsNullOrWhiteSpace(Result))
                {
                    BaseLoadStopComponent component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
                    TextFieldComponent textField = component.GetComponent<TextFieldComponent>();
                    textField.Result = Result;
                    // The same timestamp updates both the stored record and the bound
                    // CompletedDateTime.
                    component.ClientCompletedDateTimeOffset = CompletedDateTime = DateTimeOffset.Now;
                    component.Dirty = true;
                    component.SetComponent<TextFieldComponent>(textField);
                    // If zero rows were updated, no sync is started; the post-completion message
                    // below is shown either way.
                    if (await driverContext.UpdateAsync(component) != 0)
                    {
                        authenticateService.TryToSyncFireandForget();
                    }
                    if (!string.IsNullOrEmpty(component.PostCompletedMessage))
                    {
                        await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
                    }
                }
                else
                {
                    await messageService.DisplayAlert("Error", "Please input a value.", "OK");
                }
                // Reached after both the save path and the error alert, so either one lets the
                // command run again.
                SaveCommandRunning = false;
            }
        }
    }
}
