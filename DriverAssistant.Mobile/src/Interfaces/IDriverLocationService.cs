/*
 * Sends a driver position with a UTC timestamp; the bool result reports the outcome to the caller.
 */
namespace DriverAssistant.Mobile.Interfaces
{
     using System;
     using System.Threading.Tasks;

     public interface IDriverLocationService
     {
         Task<bool> UpdateDriverLocationAsync(double latitude, double longitude, DateTime updateTimestampUtc);
     }
}
