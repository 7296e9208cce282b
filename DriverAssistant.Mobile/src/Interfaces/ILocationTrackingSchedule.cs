/*
 * Contract that reports asynchronously whether location tracking is due.
 */
namespace DriverAssistant.Mobile.Interfaces
{
     using System.Threading.Tasks;

     public interface ILocationTrackingSchedule
     {
         Task<bool> IsTrackingDueAsync();
     }
}
