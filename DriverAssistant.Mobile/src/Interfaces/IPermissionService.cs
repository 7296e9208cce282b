/*
 * Permission contract over Xamarin.Essentials permission types: CheckPermission reads a status,
 * RequestPermission asks for one, and CheckOrRequestPermission folds both into a bool. TPermission
 * must be a BasePermission subclass with a parameterless constructor, so it can be created from
 * its type alone.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using static Xamarin.Essentials.Permissions;

    public interface IPermissionService
    {
        Task<bool> CheckOrRequestPermission<TPermission>()
            where TPermission : BasePermission, new();

        Task<PermissionStatus> CheckPermission<TPermission>()
            where TPermission : BasePermission, new();

        Task<PermissionStatus> RequestPermission<TPermission>()
            where TPermission : BasePermission, new();
    }
}
