/*
 * Contract for running one temperature tracking pass asynchronously.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;

    public interface ITemperatureTrackingService
    {
        Task RunOnce();
    }
}
