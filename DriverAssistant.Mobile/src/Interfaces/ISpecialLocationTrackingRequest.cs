/*
 * Contract for requesting a location tracking permission, reporting a bool.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;

    public interface ISpecialLocationTrackingRequest
    {
        Task<bool> RequestPermission();
    }
}
