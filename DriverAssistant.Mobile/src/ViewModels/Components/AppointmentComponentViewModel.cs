/*
 * Lets the driver view an appointment contact, call them and record an appointment date and time
 * on a load-stop component. SetId must run first. It stores the component id and fills the date
 * and time pickers from the stored appointment converted to local time, or from the current time
 * when none is stored. SaveAppointmentCommand reloads the component and stamps completion. It
 * joins the two pickers into a DateTimeOffset, saves, asks for a sync when rows changed, shows any
 * post-completed message and turns off the time request. Boolean flags make the call and save
 * commands ignore taps while a previous run is still in progress.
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
    public class AppointmentComponentViewModel : BaseComponentViewModel
    {
        private IDriverContext driverContext { get; set; }
        private IMessageService messageService { get; set; }
        private int componentId { get; set; }
        public ICommand callCommand { get; private set; }
        public ICommand SaveAppointment { get; private set; }
        /// <summary>
        /// Each flag is set at the start of its command and cleared at the end; a tap that arrives
        /// while it is set returns at once.
        /// </summary>
        private bool ExecuteCallCommandRunning = false;
        private bool SaveAppointmentCommandRunning = false;

        private string _PhoneNumber = string.Empty;
        private string _ContactName = string.Empty;
        /// <summary>
        /// Both picker defaults are the time of construction; SetId replaces them once a component
        /// is loaded.
        /// </summary>
        private DateTime _AppointmentDateTime = DateTime.Now;
        private TimeSpan _AppointmentTimeOfDay = DateTime.Now.TimeOfDay;
        private bool _RequestTimeFromDriver;
        private readonly IAuthenticatedSyncService authenticateService;
        private readonly IPhoneDialer phoneDialer;

        /// <summary>
        /// Computed on every read; the PhoneNumber and ContactName setters raise its change event
        /// so the button text follows either edit.
        /// </summary>
        public string PhoneNumberButtonText
        {
            get
            {
                return "Call " + this.ContactName + " at " + FormattingUtility.FormatPhoneNumber(this.PhoneNumber);
            }
        }

        /// <summary>
        /// Loaded from RequestTimeFromDriver and forced to false after a save.
        /// </summary>
        public bool RequestTimeEnable
        {
            get
            {
                return this._RequestTimeFromDriver;
            }
            set
            {
                this._RequestTimeFromDriver = value;
                OnPropertyChanged(nameof(RequestTimeEnable));
            }
        }

        public DateTime AppointmentDate
        {
            get
            {
                return this._AppointmentDateTime;
            }
            set
            {
                this._AppointmentDateTime = value;
                OnPropertyChanged(nameof(AppointmentDate));
            }
        }

        public TimeSpan AppointmentTime
        {
            get
            {
                return this._AppointmentTimeOfDay;
            }
            set
            {
                this._AppointmentTimeOfDay = value;
                OnPropertyChanged(nameof(AppointmentTime));
            }
        }

        public string PhoneNumber
        {
            get
            {
                return this._PhoneNumber;
            }

            set
            {
                this._PhoneNumber = value;
                OnPropertyChanged(nameof(PhoneNumber));
                OnPropertyChanged(nameof(PhoneNumberButtonText));
            }
        }

        public string ContactName
        {
            get
            {
                return this._ContactName;
            }

            set
            {
                this._ContactName = value;
                OnPropertyChanged(nameof(ContactName));
                OnPropertyChanged(nameof(PhoneNumberButtonText));
            }
        }

        public AppointmentComponentViewModel(IDriverContext driverContext, IMessageService message,
            IAuthenticatedSyncService authenticate, IPhoneDialer phoneDialer)
        {
            this.driverContext = driverContext;
            this.messageService = message;
            this.phoneDialer = phoneDialer;
            this.authenticateService = authenticate;

            this.callCommand = new Command(async () => { await this.ExecuteCallCommand(); });
            // The command parameter is ignored; the id comes from the last SetId call.
            this.SaveAppointment = new Command(async (x) => { await SaveAppointmentCommand(componentId); });
        }

        private async Task ExecuteCallCommand()
        {
            if (!ExecuteCallCommandRunning)
            {
                ExecuteCallCommandRunning = true;
                try
                {
                    // Any exception from the dialer becomes an alert naming the contact; the guard
                    // flag is cleared after either path.
                    this.phoneDialer.MakePhoneCall(this.PhoneNumber);
                }
                catch (Exception)
                {
                    await messageService.DisplayAlert("Unable to call " + this.ContactName, "The dialer could not be opened. Please verify you can make phone calls and try again.", "OK");
                }
                ExecuteCallCommandRunning = false;
            }
        }

        public async Task SetId(int id)
        {
            componentId = id;
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            var appointmentcomponent = component.GetComponent<AppointmentComponent>();
            // A null value means no appointment was stored yet. LocalDateTime converts to the
            // phone's zone, so 14:30+00:00 on a phone at -05:00 shows as 09:30.
            if (appointmentcomponent.AppointmentDateTime != null)
            {
                AppointmentDate = appointmentcomponent.AppointmentDateTime.Value.LocalDateTime;
                AppointmentTime = appointmentcomponent.AppointmentDateTime.Value.LocalDateTime.TimeOfDay;
            }
            else 
            {
                AppointmentDate = DateTime.Now;
                AppointmentTime = DateTime.Now.TimeOfDay;
            }
            this.Title = component.Title;
            this.Description = component.Description;
            // Null phone or contact values become empty strings, so the button text and dialer
            // receive "" rather than null.
            this.PhoneNumber = appointmentcomponent.PhoneNumber ?? "";
            this.ContactName = appointmentcomponent.ContactName ?? "";
            this.CompletedDateTime = component.ClientCompletedDateTimeOffset;
            this.RequestTimeEnable = appointmentcomponent.RequestTimeFromDriver;
            this.BaseComponentId = component.LoadStopComponentId;
        }
        
        public async Task SaveAppointmentCommand(int LoadStopComponentId)
        { 
            if (!SaveAppointmentCommandRunning)
            {
                SaveAppointmentCommandRunning = true;
                var component = await driverContext.GetAsync<BaseLoadStopComponent>(LoadStopComponentId);
                var appointment = component.GetComponent<AppointmentComponent>();

                // Completion is stamped before the appointment is built, and every save marks the
                // component dirty for sync.
                component.ClientCompletedDateTimeOffset = DateTimeOffset.Now;
                component.Dirty = true;

                // Date and time pickers are joined using the phone's UTC offset on the picked day;
                // milliseconds are dropped, so picking 14:30 on a day at offset -05:00 saves
                // 14:30:00-05:00.
                appointment.AppointmentDateTime = new DateTimeOffset(AppointmentDate.Year, AppointmentDate.Month,
                    AppointmentDate.Day, AppointmentTime.Hours, AppointmentTime.Minutes, AppointmentTime.Seconds,
                    TimeZoneInfo.Local.GetUtcOffset(AppointmentDate.Date + AppointmentTime));

                CompletedDateTime = component.ClientCompletedDateTimeOffset;

                component.SetComponent<AppointmentComponent>(appointment);

                // Sync is requested only when the update reports a nonzero count; it is not
                // awaited.
                if (await driverContext.UpdateAsync(component) != 0)
                {
                    authenticateService.TryToSyncFireandForget();
                }

                if (!string.IsNullOrEmpty(component.PostCompletedMessage))
                {
                    await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
                }

                // After any save the request-time switch turns off, whatever its loaded value was.
                this.RequestTimeEnable = false;

                // Cleared only after the alert is awaited, so taps while the alert is open are
                // still ignored.
                SaveAppointmentCommandRunning = false;
            }
        }
    }
}
