/*
 * Page component contract: initialize with an id, and handle appearing asynchronously.
 */
namespace DriverAssistant.Mobile.Pages.Components
{
    using System.Threading.Tasks;

    public interface IInitializeAsync
    {
        Task InitializeAsync(int id);

        Task OnAppearingAsync();
    }
}
