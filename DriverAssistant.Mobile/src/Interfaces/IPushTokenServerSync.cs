/*
 * Contract for registering the push token with the server, reporting a bool.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;

    public interface IPushTokenServerSync
    {
        Task<bool> RegisterTokenAsync();
    }
}
