using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App.Job;
using Android.Gms.Auth.Api.Phone;
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.DriverApi.Stub;
using DriverAssistant.Mobile.Droid.Helpers;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Models.Messages;
using DriverAssistant.Mobile.Pages;
using DriverAssistant.Mobile.Pages.Login;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using AndroidApp = Android.App.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DriverAssistant.Tests
{
    [CollectionDefinition(nameof(Phone))]
    public class PhoneCollection : ICollectionFixture<Phone>
    {
    }

    /// <summary>
    /// The app as the tests drive it: the dispatch server stand-in in process on a free loopback
    /// port, the app's folder under a temporary HOME, and MainActivity started through the Android
    /// stand-in with the real DI container. Each test signs in a driver of its own, a copy of the
    /// seed's driver 1 with his loads and messages, so tests don't share server state.
    /// </summary>
    public class Phone
    {
        private static readonly string Seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
        private int drivers;

        public Phone()
        {
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("phone-").FullName);
            Server = DriverApiServer.Start("http://127.0.0.1:0", Seed);
            Environment.SetEnvironmentVariable("DRIVERASSISTANT_API_URL", Server.Url + "/");
            DeviceState.Output = Output.Add;
            // Background location granted: no disclosure alert after each sign-in.
            DeviceState.GrantedPermissions.Add(typeof(Permissions.LocationAlways));
            // Loads the app's assembly, where the stand-in looks for the launcher activity.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DriverAssistant.Mobile.Droid.MainActivity).TypeHandle);
            var context = AndroidApp.Context;
            context.StartActivity(context.PackageManager.GetLaunchIntentForPackage(context.PackageName));
            Idle();
        }

        public DriverApiServer Server { get; }

        public List<string> Output { get; } = new List<string>();

        public T Resolve<T>() => DIContainer.Container.Resolve<T>();

        public IDriverContext Db => Resolve<IDriverContext>();

        public Xamarin.Forms.Application App => Xamarin.Forms.Application.Current;

        /// <summary>
        /// The page on screen: the top modal page, else the current page inside the main page.
        /// </summary>
        public Page Page => UiThread.Invoke(OnScreen);

        private Page OnScreen()
        {
            var modal = App.MainPage.Navigation.ModalStack;
            var page = modal.Count > 0 ? modal.Last() : App.MainPage;
            while (true)
            {
                switch (page)
                {
                    case FlyoutPage flyout: page = flyout.Detail; break;
                    case NavigationPage navigation: page = navigation.CurrentPage; break;
                    default: return page;
                }
            }
        }

        public void Idle() => Assert.True(UiThread.WaitIdle(TimeSpan.FromMilliseconds(400), TimeSpan.FromSeconds(30)));

        public Task Ui(Func<Task> work) => UiThread.InvokeAsync(work);

        public T Ui<T>(Func<T> work) => UiThread.Invoke(work);

        /// <summary>
        /// Runs the page's bound command the way a tap on the button showing this text does.
        /// </summary>
        public void Tap(string text)
        {
            var button = UiThread.Invoke(() => Views(OnScreen()).OfType<Button>().First(b => b.Text == text));
            UiThread.Invoke(() => ((IButtonController)button).SendClicked());
            Idle();
        }

        public static IEnumerable<Element> Views(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Views));

        /// <summary>
        /// Waits for the dialog with this button and answers it.
        /// </summary>
        public Dialog Answer(string button)
        {
            Dialog dialog = null;
            Until(() => (dialog = Dialogs.Open.FirstOrDefault(d => d.Buttons.Contains(button))) != null);
            dialog.Answer(button);
            Idle();
            return dialog;
        }

        /// <summary>
        /// Waits up to 20 seconds for work the app does off the UI thread (its calls to the server).
        /// </summary>
        public void Until(Func<bool> done)
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out");
                Thread.Sleep(50);
            }
            Idle();
        }

        public void Sync() => Ui(() => Resolve<IAuthenticatedSyncService>().TryToSyncAsync()).Wait();

        public Task RunJobs() => JobScheduler.RunPendingJobs();

        /// <summary>
        /// A new driver on the server: the seed's driver 1 under a new phone number and ids, with
        /// copies of his loads and messages.
        /// </summary>
        public AuthenticationDriverResponse NewDriver()
        {
            var seed = DriverApiServer.LoadSeed(Seed);
            var n = ++drivers * 1000;
            var driver = seed.Drivers.Single(d => d.DriverId == 1);
            driver.DriverId += n;
            driver.DriverPhoneNumber = (5555560000 + n).ToString();
            foreach (var group in seed.LoadStopGroups.Where(g => g.DriverId == 1))
            {
                group.DriverId = driver.DriverId;
                group.LoadStopGroupId += n;
                foreach (var stop in group.LoadStops)
                {
                    stop.LoadStopId += n;
                    foreach (var component in stop.LoadStopComponents)
                    {
                        component.LoadStopComponentId += n;
                        component.LoadStopId = stop.LoadStopId;
                    }
                }
            }
            foreach (var message in seed.Messages)
            {
                message.MessageId += n;
                message.DriverId = driver.DriverId;
            }
            lock (Server.State)
            {
                Server.State.Drivers.Add(driver);
                Server.State.LoadStopGroups.AddRange(seed.LoadStopGroups.Where(g => g.DriverId == driver.DriverId));
                Server.State.Messages.AddRange(seed.Messages);
            }
            return driver;
        }

        /// <summary>
        /// Signs out whoever is signed in, then signs a new driver in as a driver does: terms, phone
        /// number, the code from the server's SMS read by the SMS receiver; the first sync runs.
        /// </summary>
        public AuthenticationDriverResponse SignIn()
        {
            Resolve<IMessagingCenter>().Send(new AuthenticateFailureEvent(), AuthenticateFailureEvent.name);
            Until(() => Page is TermsandConditionsPage);
            var driver = NewDriver();
            Tap("AGREE AND CONTINUE");
            UiThread.Invoke(() => Views(OnScreen()).OfType<Entry>().Single().Text = driver.DriverPhoneNumber);
            Tap("Next");
            Until(() => Page is AuthenticatingPage);
            Assert.True(SmsRetriever.ReceiveSms(Sms(driver.DriverPhoneNumber)));
            Until(() => App.MainPage is RootPage);
            Sync();
            Idle();
            return driver;
        }

        public string Sms(string phone)
        {
            lock (Server.State) return Server.State.SmsByPhone[phone];
        }

        public T Stored<T>(Func<IEnumerable<T>, T> pick) where T : new() => pick(Db.Query<T>().ToList());
    }
}
