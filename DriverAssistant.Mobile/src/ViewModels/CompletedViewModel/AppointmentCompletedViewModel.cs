/*
 * Shows a completed appointment step as read-only. LoadAppointment fetches the stored load stop
 * component by id, takes its appointment sub-component, and pushes the title, description, date,
 * time, contact details and driver-time flag into properties that raise change notifications.
 * PhoneNumberButtonText is derived from ContactName and PhoneNumber, so the setters of both also
 * announce it.
 */
using System;
using SQLite;
using DriverAssistant.Mobile.LocalDB;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.ViewModels.Components;
using DriverAssistant.Contracts.Shared.Components;

namespace DriverAssistant.Mobile.ViewModels.CompletedViewModel
{
    public class AppointmentCompletedViewModel : BaseComponentViewModel
    {

        /// <summary>
        /// Built on every read: for example, ContactName "Dock" gives "Call Dock at " followed by
        /// whatever FormattingUtility.FormatPhoneNumber returns for PhoneNumber. It has no setter,
        /// so bindings refresh only through the notifications raised by the two source properties.
        /// </summary>
        public string PhoneNumberButtonText
        {
            get
            {
                return "Call " + ContactName + " at " + FormattingUtility.FormatPhoneNumber(PhoneNumber);
            }
        }

        String _PhoneNumber = String.Empty;
        String _ContactName = String.Empty;
        /// <summary>
        /// Both default to the moment the view model is constructed, and they keep these values
        /// when the loaded appointment has no date.
        /// </summary>
        DateTime _AppointmentDateTime = DateTime.Now;
        TimeSpan _AppointmentTimeOfDay = DateTime.Now.TimeOfDay;
        bool _RequestTimeFromDriver = true;

        double _HeightRequestManualt;

        private IDriverContext driverContext { get; set; }

        public AppointmentCompletedViewModel(IDriverContext driverContext)
        {
            this.driverContext = driverContext;
        }

        public bool RequestTimeEnable
        {
            get
            {
                return _RequestTimeFromDriver;
            }
            set
            {
                _RequestTimeFromDriver = value;
                OnPropertyChanged("RequestTimeEnable");
            }
        }

        public DateTime AppointmentDate
        {
            get
            {
                return _AppointmentDateTime;
            }
            set
            {
                _AppointmentDateTime = value;
                OnPropertyChanged("AppointmentDate");
            }
        }

        public TimeSpan AppointmentTime
        {
            get
            {
                return _AppointmentTimeOfDay;
            }
            set
            {
                _AppointmentTimeOfDay = value;
                OnPropertyChanged("AppointmentTime");
            }
        }

        public string PhoneNumber
        {
            get
            {
                return _PhoneNumber;
            }
            set
            {
                _PhoneNumber = value;
                OnPropertyChanged("PhoneNumber");
                // The button caption depends on this value, so bindings to the caption are told to
                // refresh as well.
                OnPropertyChanged("PhoneNumberButtonText");
            }
        }

        public string ContactName
        {
            get
            {
                return _ContactName;
            }
            set
            {
                _ContactName = value;
                OnPropertyChanged("ContactName");
                OnPropertyChanged("PhoneNumberButtonText");
            }
        }

        public double HeightRequestManual
        {
            get
            {
                return _HeightRequestManualt;
            }
            set
            {
                _HeightRequestManualt = value;
                OnPropertyChanged("HeightRequestManual");
            }
        }

        public async Task LoadAppointment(int componentId)
        {
            BaseLoadStopComponent component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            AppointmentComponent appointment = component.GetComponent<AppointmentComponent>();
            Title = component.Title;
            Description = component.Description;

            // DateTimeOffset.DateTime keeps the stored clock time and does not convert it to the
            // device's time zone, so the driver sees the time as it was recorded.
            if (appointment.AppointmentDateTime.HasValue)
            {
                // The date keeps its time part here, and the time picker gets the time separately
                // from TimeOfDay.
                AppointmentDate = appointment.AppointmentDateTime.Value.DateTime;
                AppointmentTime = appointment.AppointmentDateTime.Value.DateTime.TimeOfDay;
            }

            PhoneNumber = appointment.PhoneNumber;
            ContactName = appointment.ContactName;
            RequestTimeEnable = appointment.RequestTimeFromDriver;
        }
    }
}
