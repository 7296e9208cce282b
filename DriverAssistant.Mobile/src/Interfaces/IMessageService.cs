/*
 * Alert contract: the three-string overload shows one dismiss button, while the four-string
 * overload returns a bool for the accept or cancel choice.
 */
namespace DriverAssistant.Mobile.Interfaces
{
     using System.Threading.Tasks;

     public interface IMessageService
     {
         Task DisplayAlert(string title, string message, string cancel);

         Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
     }
}
