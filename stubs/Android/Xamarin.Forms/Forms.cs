// Stands in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android.dll):
// Forms.Init and FormsAppCompatActivity.LoadApplication, and the renderer's part in the page
// lifecycle: the pages on screen are platform-enabled (so their alerts show) and get
// Appearing/Disappearing as they come onto and leave the screen.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    /// <summary>
    /// Starts Xamarin.Forms on the phone.
    /// </summary>
    public static class Forms
    {
        private static bool initialized;

        public static void Init(Context activity, Bundle bundle)
        {
            if (initialized) return;
            initialized = true;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new List<string>());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
            Dialogs.Subscribe();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The activity that shows a Xamarin.Forms application.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private Application application;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.Current = application;
            Renderer.Show(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            application.SendStart();
        }
    }

    /// <summary>
    /// After each piece of UI work, brings the page lifecycle in line with what is on screen: the
    /// top modal page, or else the main page, and within it the current page of each navigation
    /// page, the flyout and detail of a flyout page, the current page of a multi-page.
    /// </summary>
    internal static class Renderer
    {
        private static Application shown;
        private static List<Page> onScreen = new List<Page>();

        public static void Show(Application application)
        {
            if (shown == null) UiThread.WorkDone += Render;
            shown = application;
        }

        private static void Render()
        {
            var modal = shown.NavigationProxy.ModalStack;
            var now = new List<Page>();
            Collect(modal.Count > 0 ? modal[modal.Count - 1] : shown.MainPage, now);

            foreach (var page in onScreen.Where(p => !now.Contains(p)).Reverse())
            {
                page.SendDisappearing();
            }
            onScreen = now;
            foreach (var page in now)
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
        }

        private static void Collect(Page page, List<Page> pages)
        {
            if (page == null) return;
            pages.Add(page);
            switch (page)
            {
                case FlyoutPage flyout:
                    Collect(flyout.Flyout, pages);
                    Collect(flyout.Detail, pages);
                    break;
                case NavigationPage navigation:
                    Collect(navigation.CurrentPage, pages);
                    break;
                case IPageContainer<Page> container:
                    Collect(container.CurrentPage, pages);
                    break;
            }
        }
    }
}
