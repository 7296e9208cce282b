/*
 * Navigation contract over Xamarin.Forms pages, addressed by page type rather than by instance.
 * Pushes come in plain, animated and parameterised forms, where T1 is the type of the value handed
 * along with the page. Pops return a Page, and RemovePage works on an existing instance.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public interface INavigateService
    {
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();

        Task<Page> PopModalAsync(bool animated);

        Task PopToRootAsync();

        Task PopToRootAsync(bool animated);

        Task PushAsync<T>() where T : Page;

        Task PushAsync<T, T1>(T1 parameters) where T : Page;

        Task PushAsync<T>(bool animated) where T : Page;

        Task PushModalAsync<T>() where T : Page;

        Task PushModalAsync<T, T1>(T1 parameters) where T : Page;

        Task PushModalAsync<T>(bool animated) where T : Page;

        void RemovePage(Page page);

        void SetRootPage<T>() where T : Page;
        void SetDetailPage<T>() where T : Page;

        void SetRootPage<T, T1>(T1 parameters) where T : Page;
    }
}
