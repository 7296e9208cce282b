/*
 * Contract for pinging the server and returning a PingResponse.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;
    using DriverAssistant.Mobile.Models;

    public interface IPingService
    {
        Task<PingResponse> PingServerAsync();
    }
}
