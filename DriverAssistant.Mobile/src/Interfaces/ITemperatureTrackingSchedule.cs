/*
 * Contract reporting whether temperature tracking is due and whether it is active.
 */
namespace DriverAssistant.Mobile.Interfaces
{
     using System.Threading.Tasks;

     public interface ITemperatureTrackingSchedule
     {
         Task<bool> IsTrackingDueAsync();

         Task<bool> IsTrackingAsync();
     }
}
