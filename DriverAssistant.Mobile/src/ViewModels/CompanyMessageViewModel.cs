/*
 * Builds the message summary list in memory from all locally stored messages and companies.
 * LoadMessageGroupList groups messages by company, keeps each group's newest message, orders the
 * groups by it and resolves the company name. RefreshCommand reruns the load and then clears
 * IsRefreshing so the bound refresh indicator stops.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.ViewModels.Messages;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels
{
    /// <summary>
    /// The messages list: one MessageGroup per company with its newest message, newest company
    /// first. Messages without a company are listed under CompanyId 0.
    /// </summary>
    public class CompanyMessageViewModel : IViewModel
    {
        private readonly IDriverContext driverContext;

        public CompanyMessageViewModel(IDriverContext driverContext, INavigateService navigateService)
        {
            this.driverContext = driverContext;
            RefreshCommand = new Command(async () =>
            {
                await LoadMessageGroupList();
                IsRefreshing = false;
            });
        }

        private ObservableCollection<MessageGroup> _messageGroups = new ObservableCollection<MessageGroup>();

        /// <summary>
        /// Setting it swaps the whole collection and raises a change, so the list rebinds instead
        /// of receiving item events.
        /// </summary>
        public ObservableCollection<MessageGroup> messageGroups
        {
            get { return _messageGroups; }
            set
            {
                _messageGroups = value;
                OnPropertyChanged(nameof(messageGroups));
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

        public async Task LoadMessageGroupList()
        {
            var messages = await driverContext.QueryAsync<DriverMessage>().ToListAsync();
            var companies = await driverContext.QueryAsync<Company>().ToListAsync();
            // Grouping and ordering run in memory over every stored message. A null CompanyId
            // matches no company and an unknown id finds none, so both show the name General.
            messageGroups = new ObservableCollection<MessageGroup>(messages
                .GroupBy(m => m.CompanyId ?? 0)
                .Select(g => g.OrderByDescending(m => m.CreatedDateTimeOffset).First())
                .OrderByDescending(m => m.CreatedDateTimeOffset)
                .Select(m => new MessageGroup
                {
                    CompanyId = m.CompanyId ?? 0,
                    CompanyName = companies.FirstOrDefault(c => c.CompanyId == m.CompanyId)?.Name ?? "General",
                    LatestMessage = m.Message,
                    DateTimeDisplay = FormatDateTime(m.CreatedDateTimeOffset)
                }));
        }

        /// <summary>
        /// Today's messages show the time, older ones the date.
        /// </summary>
        private static string FormatDateTime(DateTimeOffset dateTime)
        {
            // Converted to device local time first, so day boundaries follow the phone's time
            // zone.
            var local = dateTime.ToLocalTime();
            // Compares the local date with today's local date: a message from this morning shows
            // like 9:05 AM, one from any other day as month and day.
            return local.Date == DateTimeOffset.Now.Date ? local.ToString("h:mm tt") : local.ToString("MMM d");
        }
    }
}
