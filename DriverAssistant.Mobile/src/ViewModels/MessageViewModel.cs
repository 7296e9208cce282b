/*
 * Loads one company's messages from the local database, shows them oldest first with a short local
 * time, and saves every message still marked New as Read. The company id is fixed at construction,
 * and each call to LoadAllCompanyMessages reads the Company row for the title and then the
 * matching messages. RefreshCommand reruns the same load and only then clears IsRefreshing, so any
 * refresh indicator bound to that flag stays on until the new list is in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// One company's messages, oldest first; loading them marks the new ones read. CompanyId 0
    /// stands for the messages that have no company.
    /// </summary>
    public class MessageViewModel : IViewModel
    {
        private readonly IDriverContext driverContext;
        private readonly int companyId;

        public MessageViewModel(IDriverContext driverContext, INavigateService navigateService, int companyId)
        {
            this.driverContext = driverContext;
            this.companyId = companyId;
            // IsRefreshing is set false only after the load has finished, because this code never
            // sets it true; it relies on the view to do that.
            RefreshCommand = new Command(async () =>
            {
                await LoadAllCompanyMessages();
                IsRefreshing = false;
            });
        }

        private string _companyName;

        public string CompanyName
        {
            get { return _companyName; }
            set
            {
                _companyName = value;
                OnPropertyChanged(nameof(CompanyName));
            }
        }

        private ObservableCollection<MessageItem> _messages = new ObservableCollection<MessageItem>();

        public ObservableCollection<MessageItem> Messages
        {
            get { return _messages; }
            set
            {
                _messages = value;
                OnPropertyChanged(nameof(Messages));
            }
        }

        private bool _isRefreshing;

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public ICommand RefreshCommand { get; private set; }

        public async Task LoadAllCompanyMessages()
        {
            var company = await driverContext.QueryAsync<Company>().Where(c => c.CompanyId == companyId).FirstOrDefaultAsync();
            // When no Company row has this id, company is null and the title falls back to
            // "General".
            CompanyName = company?.Name ?? "General";

            List<DriverMessage> messages;
            // Company-less messages store a null CompanyId, not 0, so querying CompanyId == 0
            // would find none of them; this is why id 0 takes its own query.
            if (companyId == 0)
            {
                messages = await driverContext.QueryAsync<DriverMessage>().Where(m => m.CompanyId == null).ToListAsync();
            }
            else
            {
                messages = await driverContext.QueryAsync<DriverMessage>().Where(m => m.CompanyId == companyId).ToListAsync();
            }

            // The collection is replaced rather than cleared and refilled, so the view receives
            // one property change instead of one per row. The date is formatted as abbreviated
            // month, day, and 12-hour time with AM/PM, converted to the phone's time zone.
            Messages = new ObservableCollection<MessageItem>(messages
                .OrderBy(m => m.CreatedDateTimeOffset)
                .Select(m => new MessageItem
                {
                    Message = m.Message,
                    DisplayDateTime = m.CreatedDateTimeOffset.ToLocalTime().ToString("MMM d, h:mm tt")
                }));

            // Messages are marked Read on the same objects that were loaded, so UpdateAllAsync
            // writes back exactly those rows. The database call is skipped when nothing is new,
            // which makes a repeat load with no new messages write nothing.
            var unread = messages.Where(m => m.MessageStatus == DriverMessageStatus.New).ToList();
            foreach (var message in unread)
            {
                message.MessageStatus = DriverMessageStatus.Read;
            }
            if (unread.Any())
            {
                await driverContext.UpdateAllAsync(unread);
            }
        }
    }

    /// <summary>
    /// One row of a conversation.
    /// </summary>
    public class MessageItem
    {
        public string Message { get; set; }

        /// <summary>
        /// This is already formatted text, so the view shows it as it stands and cannot sort it by
        /// time.
        /// </summary>
        public string DisplayDateTime { get; set; }
    }
}
