/*
 * Navigates a Xamarin.Forms app whose main page is a FlyoutPage. Push and pop go to the navigation
 * stack of the flyout's detail page, while the modal calls use the flyout page's own navigation.
 * Pages are built by resolving their type from the container, optionally with one argument.
 * RootPage reads and writes Application.Current.MainPage on each use, so every call acts on
 * whichever page is main at that moment. Root and detail swaps are queued on the main thread and
 * are skipped when the requested page type is already shown.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Interfaces;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.Helpers
{
    [ExcludeFromCodeCoverage]
    public class NavigationService : INavigateService
    {
        private readonly IContainer container;
        private readonly IDeviceManagerService deviceManagerService;

        /// <summary>
        /// The `as` cast gives null whenever MainPage is not a FlyoutPage, for example after
        /// SetRootPage has installed another kind of page.
        /// </summary>
        private FlyoutPage RootPage
        {
            get => Application.Current.MainPage as FlyoutPage;
            set => Application.Current.MainPage = value;
        }

        public NavigationService(IContainer container, IDeviceManagerService deviceManagerService)
        {
            this.container = container;
            this.deviceManagerService = deviceManagerService;
        }

        public Task<Page> PopAsync()
        {
            return RootPage.Detail?.Navigation.PopAsync();
        }

        public Task<Page> PopAsync(bool animated)
        {
            return RootPage.Detail?.Navigation.PopAsync(animated);
        }

        public Task<Page> PopModalAsync()
        {
            return RootPage?.Navigation.PopModalAsync();
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            return RootPage?.Navigation.PopModalAsync(animated);
        }

        public Task PopToRootAsync()
        {
            return RootPage.Detail?.Navigation.PopToRootAsync();
        }

        public Task PopToRootAsync(bool animated)
        {
            return RootPage.Detail?.Navigation.PopToRootAsync(animated);
        }

        public Task PushAsync<T>() where T : Page
        {
            var view = container.Resolve<T>();
            return RootPage.Detail?.Navigation.PushAsync(view);
        }

        public Task PushAsync<T>(bool animated) where T : Page
        {
            var view = container.Resolve<T>();
            return RootPage.Detail?.Navigation.PushAsync(view, animated);
        }

        /// <summary>
        /// The parameter is handed to the container when it builds the page, so T can receive data
        /// through its resolution.
        /// </summary>
        public Task PushAsync<T, T1>(T1 parameter) where T : Page
        {
            var view = container.Resolve<T, T1>(parameter);
            return RootPage.Detail?.Navigation.PushAsync(view);
        }

        public Task PushModalAsync<T>() where T : Page
        {
            var view = container.Resolve<T>();
            return RootPage?.Navigation.PushModalAsync(view);
        }

        public Task PushModalAsync<T>(bool animated) where T : Page
        {
            var view = container.Resolve<T>();
            return RootPage?.Navigation.PushModalAsync(view, animated);
        }

        public Task PushModalAsync<T, T1>(T1 parameter) where T : Page
        {
            var view = container.Resolve<T, T1>(parameter);
            return RootPage?.Navigation.PushModalAsync(view);
        }

        /// <summary>
        /// Only the detail stack is searched, so a page on the modal stack is not removed here.
        /// </summary>
        public void RemovePage(Page page)
        {
            RootPage.Detail?.Navigation.RemovePage(page);
        }

        public void SetRootPage<T>() where T : Page
        {
            deviceManagerService.BeginInvokeOnMainThread(() => {
                // The exact runtime types are compared, so a subclass of T still gets replaced.
                // The check runs when the queued action executes, not when the method is called.
                if (Application.Current.MainPage?.GetType() != typeof(T))
                {
                    var view = container.Resolve<T>();
                    Application.Current.MainPage = view;
                }
            });
        }

        public void SetRootPage<T, T1>(T1 parameters) where T : Page
        {
            deviceManagerService.BeginInvokeOnMainThread(() =>
            {
                if (Application.Current.MainPage?.GetType() != typeof(T))
                {
                    var view = container.Resolve<T, T1>(parameters);
                    Application.Current.MainPage = view;
                }
            });
        }

        public void SetDetailPage<T>() where T : Page
        {
            deviceManagerService.BeginInvokeOnMainThread(() =>
            {
                // The detail is kept only if it is a NavigationPage rooted at exactly T. Otherwise
                // a fresh stack replaces it, and any pages pushed onto the old stack are dropped.
                if (!(RootPage.Detail as NavigationPage != null &&
                      (RootPage.Detail as NavigationPage).RootPage?.GetType() == typeof(T)))
                {
                    RootPage.Detail = new NavigationPage(container.Resolve<T>());
                    // Closes the flyout menu once the new detail is in place.
                    RootPage.IsPresented = false;
                }
            });
        }
    }
}
