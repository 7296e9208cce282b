/*
 * Contract for an async cleanup of load stops, parameterised by a LoadStopStatus value.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;
    using DriverAssistant.Contracts.Shared;

    public interface ICleanupLoadStops
    {
        Task CleanupAsync(LoadStopStatus loadStopStatus);
    }
}
