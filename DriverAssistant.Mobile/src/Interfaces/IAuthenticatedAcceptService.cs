/*
 * Contract for accepting a stop group by id; the nullable bool allows a result beyond true and
 * false.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;

    public interface IAuthenticatedAcceptService
    {
        Task<bool?> TryToAccept(int stopgroupid);
    }
}
