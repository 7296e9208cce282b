using DriverAssistant.Mobile.Interfaces;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.Helpers
{
	public class MessagingService : IMessageService
    {
        /// <summary>
        /// With neither a title nor a message there is nothing to show, so a completed task is
        /// returned and callers can still await.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            if (string.IsNullOrWhiteSpace(title) && string.IsNullOrWhiteSpace(message))
            {
                return Task.CompletedTask;
            }
            // Before a main page exists this returns null, and awaiting a null task throws
            // NullReferenceException.
            return Application.Current?.MainPage?.DisplayAlert(title, message, cancel);
        }
        /// <summary>
        /// No title check here; with no application or main page this returns null, and awaiting it
        /// throws.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return Application.Current?.MainPage?.DisplayAlert(title, message, accept, cancel);
        }
    }
}
