/*
 * Contract for getting the current position; a null result carries no position.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;
    using DriverAssistant.Mobile.Models;

    public interface IGeolocationService
    {
        Task<Models.Position?> GetCurrentLocationAsync();
    }
}
