using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App.Job;
using Android.Gms.Auth.Api.Phone;
using DriverAssistant.Contracts;
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.DriverApi.Stub;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Droid.Helpers;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Models.Messages;
using DriverAssistant.Mobile.Pages;
using DriverAssistant.Mobile.Pages.Login;
using DriverAssistant.Mobile.Pages.Stops;
using DriverAssistant.Mobile.ViewModels;
using Firebase.Messaging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using AndroidApp = Android.App.Application;
using Context = Android.Content.Context;
using NotificationManager = Android.App.NotificationManager;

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

        /// <summary>
        /// The element and all below it, a list's header and footer included.
        /// </summary>
        public static IEnumerable<Element> Views(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren
                .Concat(element is ListView list ? new[] { list.HeaderElement, list.FooterElement }.Where(e => e != null) : Enumerable.Empty<Element>())
                .SelectMany(Views));

        public static NotificationManager Notifications => (NotificationManager)AndroidApp.Context.GetSystemService(Context.NotificationService);

        /// <summary>
        /// A push message of this type arrives through Firebase.
        /// </summary>
        public static void Push(RemoteNotificationType type, string title, string body) => FirebaseMessagingService.ReceiveMessage(
            new RemoteMessage(new Dictionary<string, string> { [Mobile.Droid.MainActivity.NotificationTypeExtra] = ((int)type).ToString() }, title, body));

        public static JobScheduler Scheduler => (JobScheduler)AndroidApp.Context.GetSystemService(Context.JobSchedulerService);

        /// <summary>
        /// The driver as the server keeps him; read it under lock(Server.State).
        /// </summary>
        public AuthenticationDriverResponse OnServer(AuthenticationDriverResponse driver) => Server.State.Drivers.Single(d => d.DriverId == driver.DriverId);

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

        /// <summary>
        /// Runs a sync pass of its own and waits for it. While a pass runs (one the app started
        /// itself), RunOnce skips and hands back the finished Task.CompletedTask, so it asks again
        /// until a pass that started after this call has run.
        /// </summary>
        public void Sync()
        {
            var sync = Resolve<ISyncService>();
            Task pass = null;
            Until(() => (pass = Ui<Task>(sync.RunOnce)) != Task.CompletedTask);
            pass.Wait();
        }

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

    /// <summary>
    /// What the driver does in the stop and offer tests: menu entries, list rows, cards' buttons and
    /// pickers and the alerts they raise, each run on the UI thread as the tap would run it; and
    /// the dispatcher's changes to the driver's loads on the server.
    /// </summary>
    internal static class Driving
    {
        public static void Run(this Phone phone, Action work)
        {
            phone.Ui(() => { work(); return 0; });
            phone.Idle();
        }

        public static T Find<T>(this Phone phone) where T : Element
        {
            var page = phone.Page;
            return phone.Ui(() => Phone.Views(page).OfType<T>().First());
        }

        /// <summary>
        /// The view model of the page on screen, once the page of that view model shows.
        /// </summary>
        public static T Model<T>(this Phone phone)
        {
            var model = default(T);
            phone.Until(() =>
            {
                var page = phone.Page;
                return phone.Ui(() => page.BindingContext) is T shown && (model = shown) != null;
            });
            return model;
        }

        /// <summary>
        /// The rows of the stop list on screen, day by day.
        /// </summary>
        public static List<LoadStopViewModel> Rows<T>(this Phone phone, Func<T, IEnumerable<LoadStopsSeperatorHeaderViewModel>> days)
        {
            var list = phone.Model<T>();
            return phone.Ui(() => days(list).SelectMany(d => d).ToList());
        }

        public static void Menu(this Phone phone, string title) => phone.Run(() =>
        {
            var menu = ((RootPage)phone.App.MainPage).Flyout;
            Phone.Views(menu).OfType<ListView>().Single().SelectedItem = ((MenuPageViewModel)menu.BindingContext).MasterPageItems.Single(i => i.Title == title);
        });

        /// <summary>
        /// Taps the row of the list on screen.
        /// </summary>
        public static void Row(this Phone phone, object item)
        {
            var page = phone.Page;
            phone.Run(() => Phone.Views(page).OfType<ListView>().Single().SelectedItem = item);
        }

        /// <summary>
        /// Works on the views of the card (or page) of type T, then answers its alerts with OK.
        /// </summary>
        public static void In<T>(this Phone phone, Action<List<Element>> work, int alerts = 0) where T : Element
        {
            var page = phone.Page;
            phone.Run(() => work(Phone.Views(Phone.Views(page).OfType<T>().First()).ToList()));
            for (var i = 0; i < alerts; i++)
            {
                phone.Answer("OK");
            }
        }

        public static void Press<T>(this Phone phone, string button, int alerts = 1) where T : Element =>
            phone.In<T>(v => ((IButtonController)v.OfType<Button>().First(b => b.Text.StartsWith(button))).SendClicked(), alerts);

        public static void TakeFirstOffer(this Phone phone)
        {
            phone.Menu("Pending Stops");
            var offers = phone.Model<PendingStopsListViewModel>();
            phone.Until(() => phone.Ui(() => offers.LoadStopGroup.Any()));
            phone.Row(phone.Ui(() => offers.LoadStopGroup.First()));
            phone.Tap("Accept");
            phone.Until(() => phone.Page is PendingStopsGroupListPage);
            phone.Menu("Active Stops");
        }

        /// <summary>
        /// Opens the stop's details from the Active Stops list, once its cards are built: todo is
        /// the number of its components to be done.
        /// </summary>
        public static AcceptLoadStopsViewModel OpenStop(this Phone phone, string destination, int todo)
        {
            LoadStopViewModel row = null;
            phone.Until(() => phone.Page is ActiveStopsPage && (row = phone.Rows<ActiveStopsViewModel>(l => l.LoadStopGroup).FirstOrDefault(s => s.DestinationName == destination)) != null);
            phone.Row(row);
            phone.Until(() => phone.Page is ApprovedStopDetailsPage);
            var stop = phone.Model<AcceptLoadStopsViewModel>();
            phone.Until(() => phone.Ui(() => stop.IncompletedList.Count) == todo);
            return stop;
        }

        /// <summary>
        /// The dispatcher changes the driver's loads (in group id order); the groups count as updated.
        /// </summary>
        public static void Dispatch(this Phone phone, AuthenticationDriverResponse driver, Action<List<LoadStopGroupDriverResponse>> change)
        {
            lock (phone.Server.State)
            {
                var groups = phone.Server.State.LoadStopGroups.Where(g => g.DriverId == driver.DriverId).OrderBy(g => g.LoadStopGroupId).ToList();
                change(groups);
                groups.ForEach(g => g.UpdatedDateTime = DateTimeOffset.Now);
            }
        }
    }
}
