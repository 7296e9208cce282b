/*
 * Presents a yes/no component with its two answer labels and records the chosen answer in local
 * storage. LoadConfirmationById reads the component, keeps its id and sets the labels and the
 * result text. Both answer commands call SaveConfirmation, which reads the row again, stores the
 * answer and completion time, marks it Dirty and saves it. It starts a background sync when a row
 * was written, then shows up to two alerts in turn. A running flag drops a second answer while a
 * save is in progress.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// View model for a yes/no question: the driver's answer is stored as the component's result
    /// and the message for that answer is shown.
    /// </summary>
    public class ConfirmationComponentViewModel : BaseComponentViewModel
    {
        private readonly IDriverContext driverContext;
        private readonly IMessageService messageService;
        private readonly IAuthenticatedSyncService authenticateService;
        private int componentId;
        /// <summary>
        /// Keeps SaveConfirmation calls from overlapping. It is cleared before the alerts are
        /// awaited, so a new answer is accepted while a message is open.
        /// </summary>
        private bool SaveCommandRunning;
        private string _AffirmativeText;
        private string _NegativeText;
        private string _ResultText;

        public string AffirmativeText
        {
            get => _AffirmativeText;
            set { _AffirmativeText = value; OnPropertyChanged(nameof(AffirmativeText)); }
        }

        public string NegativeText
        {
            get => _NegativeText;
            set { _NegativeText = value; OnPropertyChanged(nameof(NegativeText)); }
        }

        /// <summary>
        /// The text of the chosen answer, empty until the driver answers.
        /// </summary>
        public string ResultText
        {
            get => _ResultText;
            set { _ResultText = value; OnPropertyChanged(nameof(ResultText)); }
        }

        public ICommand AffirmativeCommand { get; private set; }
        public ICommand NegativeCommand { get; private set; }

        public ConfirmationComponentViewModel(IDriverContext driverContext, IMessageService message, IAuthenticatedSyncService authenticate)
        {
            this.driverContext = driverContext;
            this.messageService = message;
            this.authenticateService = authenticate;
            AffirmativeCommand = new Command(async () => await SaveConfirmation(true));
            NegativeCommand = new Command(async () => await SaveConfirmation(false));
        }

        public async Task LoadConfirmationById(int id)
        {
            componentId = id;
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            var confirmation = component.GetComponent<ConfirmationComponent>();
            Title = component.Title;
            Description = component.Description;
            BaseComponentId = component.LoadStopComponentId;
            CompletedDateTime = component.ClientCompletedDateTimeOffset;
            AffirmativeText = confirmation.AffirmativeText;
            NegativeText = confirmation.NegativeText;
            // A stored true shows AffirmativeText, a stored false shows NegativeText, and no
            // stored answer gives an empty string. The labels are assigned just above because this
            // line reads them back.
            ResultText = confirmation.Result.HasValue ? (confirmation.Result.Value ? AffirmativeText : NegativeText) : string.Empty;
        }

        /// <summary>
        /// Shows the answer's own post-selection message, then the component's post-completion
        /// message, each only when set.
        /// </summary>
        public async Task SaveConfirmation(bool answer)
        {
            if (!SaveCommandRunning)
            {
                SaveCommandRunning = true;
                var component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
                var confirmation = component.GetComponent<ConfirmationComponent>();
                confirmation.Result = answer;
                component.SetComponent(confirmation);
                // The same timestamp goes to the stored row and to the bound CompletedDateTime.
                component.ClientCompletedDateTimeOffset = CompletedDateTime = DateTimeOffset.Now;
                component.Dirty = true;
                // The label changes before the write, so the view already shows the answer while
                // the save is awaited.
                ResultText = answer ? AffirmativeText : NegativeText;
                // A nonzero result from UpdateAsync starts the sync, and the sync is not awaited.
                if (await driverContext.UpdateAsync(component) != 0)
                {
                    authenticateService.TryToSyncFireandForget();
                }
                SaveCommandRunning = false;
                // The message depends on the answer: true uses AffirmationPostSelectionMessage and
                // false uses NegativePostSelectionMessage; an empty or null message is skipped.
                var selectionMessage = answer ? confirmation.AffirmationPostSelectionMessage : confirmation.NegativePostSelectionMessage;
                if (!string.IsNullOrEmpty(selectionMessage))
                {
                    await messageService.DisplayAlert(string.Empty, selectionMessage, "OK");
                }
                if (!string.IsNullOrEmpty(component.PostCompletedMessage))
                {
                    await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
                }
            }
        }
    }
}
