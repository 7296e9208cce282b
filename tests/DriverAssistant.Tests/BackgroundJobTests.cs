/*
 * Tests what the app does with no driver input, all through one shared Phone fixture. Each test
 * signs in first, then drives the phone's scheduled job, location sync, messaging centre and push
 * notifications. It then checks the local database, the job log, the shown page and the fake
 * server's recorded state. The device settings in DeviceState and the static Phone.Scheduler and
 * Phone.Notifications outlive a test, so the tests that change them put them back in finally
 * blocks or clear them before they check them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Models.Messages;
using DriverAssistant.Mobile.Pages.Controls;
using DriverAssistant.Mobile.Pages.Login;
using Firebase.Messaging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace DriverAssistant.Tests
{
    /// <summary>
    /// Jobs 16, 18, 19, 20 and 21: what the app does without the driver: the scheduled job's
    /// pass, location reports, the temperature reminder, the push token and signing out.
    /// </summary>
    [Collection(nameof(Phone))]
    public class BackgroundJobTests
    {
        /// <summary>
        /// The constructor takes a Phone, and the class is marked for the Phone collection without
        /// implementing IClassFixture, so xUnit must supply the Phone as a collection fixture. One
        /// instance, with its database and server, is therefore shared with the other test classes
        /// in that collection, and xUnit runs those classes one at a time.
        /// </summary>
        private readonly Phone phone;

        public BackgroundJobTests(Phone phone)
        {
            this.phone = phone;
        }

        /// <summary>
        /// Accepts group 1 of the driver's copy (it has his id): its first stop opens within the
        /// location window, its second asks for temperatures.
        /// </summary>
        private async Task AcceptFirstGroup(AuthenticationDriverResponse driver)
        {
            // TryToAccept reports success as a bool. Asserting it here stops a later check from
            // failing for a less obvious reason when the accept was refused.
            Assert.True(await phone.Resolve<IAuthenticatedAcceptService>().TryToAccept(driver.DriverId));
        }

        [Fact]
        public async Task SignInSchedulesTheJobWhosePassSyncsAndIsLogged()
        {
            var driver = phone.SignIn();
            // Sign-in alone must leave job 44 pending. It must be periodic and persisted across
            // reboots, and its interval must be 900000 ms, which is 15 minutes.
            var job = Phone.Scheduler.AllPendingJobs.Single(j => j.Id == 44);
            Assert.True(job.IsPeriodic && job.IsPersisted);
            Assert.Equal(900000, job.IntervalMillis);

            // The reading goes straight into the local store, so only the job's pass can carry it
            // to the server. The value 41 is how the server-side check below picks it out.
            phone.Db.Insert(new Temperature { Temp = 41, CompletedDateTimeOffset = DateTimeOffset.Now });
            await phone.RunJobs();
            lock (phone.Server.State)
            {
                Assert.Contains(phone.Server.State.Temperatures, t => t.DriverId == driver.DriverId && t.Request.Temperature == 41);
            }
            // The pass must have run through to the end of the temperature step, shown by the job
            // log's last line.
            Assert.EndsWith("ITemperatureTrackingService Finished", phone.Resolve<IJobLog>().Logs.Last());
        }

        [Fact]
        public async Task LocationsAreQueuedOfflineAndUploadedOnceBackOn()
        {
            var driver = phone.SignIn();
            var locations = phone.Resolve<IGeolocationServerSync>();
            // Reads the latitudes the server holds for this driver, in arrival order, under the
            // same lock on State that every server read here takes.
            Func<double[]> sent = () => { lock (phone.Server.State) return phone.Server.State.Locations.Where(l => l.DriverId == driver.DriverId).Select(l => l.Request.Latitude).ToArray(); };
            try
            {
                DeviceState.Location = new Location(33.1, -117.1);
                await locations.SyncAsync(false);
                // Before any group is accepted, a sync sends nothing and queues nothing.
                Assert.Empty(sent());

                await AcceptFirstGroup(driver);
                DeviceState.NetworkOn = false;
                await locations.SyncAsync(false);
                // With the network off, the reading is kept in the local DriverLocation table
                // instead of being sent.
                Assert.Equal(new[] { 33.1 }, phone.Db.Query<DriverLocation>().ToList().Select(l => l.Latitude));
                Assert.Empty(sent());

                DeviceState.NetworkOn = true;
                DeviceState.Location = new Location(33.2, -117.2);
                await locations.SyncAsync(false);
                // Once the network is back, the queued 33.1 goes up ahead of the new 33.2, and the
                // local queue is emptied.
                Assert.Equal(new[] { 33.1, 33.2 }, sent());
                Assert.Empty(phone.Db.Query<DriverLocation>().ToList());
            }
            finally
            {
                // DeviceState is static, so it is reset here even when an assertion fails, for the
                // sake of the next test.
                DeviceState.NetworkOn = true;
                DeviceState.Location = null;
            }
        }

        [Fact]
        public async Task DueTemperatureIsAnnouncedAndItsNotificationOpensTheEntry()
        {
            var driver = phone.SignIn();
            await AcceptFirstGroup(driver);
            var due = 0;
            var center = phone.Resolve<IMessagingCenter>();
            // Counts TemperatureDueEvent messages. The subscription is dropped in the finally
            // block so that later job runs don't keep counting into this test.
            center.Subscribe<TemperatureDueEvent>(this, TemperatureDueEvent.name, e => due++);
            // Clears any earlier temperature notification, so the tap below can only find one this
            // job run posted.
            Phone.Notifications.Cancel((int)RemoteNotificationType.EnterTemperature);
            try
            {
                await phone.RunJobs();
            }
            finally
            {
                center.Unsubscribe<TemperatureDueEvent>(this, TemperatureDueEvent.name);
            }

            Assert.Equal(1, due);
            Assert.True(Phone.Notifications.Tap((int)RemoteNotificationType.EnterTemperature));
            phone.Until(() => phone.Page is EnterTemperaturePage);
            // Closes the modal entry page so that the shared phone isn't left on it.
            await phone.Ui(async () => await phone.Resolve<INavigateService>().PopModalAsync());
        }

        [Fact]
        public void RootPageRegistersThePushToken()
        {
            var token = FirebaseMessagingService.Token;
            // The push token must already exist before sign-in. The root page then has to send it
            // to the server, which the loop below waits for.
            Assert.False(string.IsNullOrEmpty(token));
            var driver = phone.SignIn();
            phone.Until(() => { lock (phone.Server.State) return phone.OnServer(driver).DriverPushNotificationToken == token; });
        }

        [Fact]
        public void RejectedTokenSignsTheDriverOut()
        {
            var driver = phone.SignIn();
            // The driver signed in on another phone: the server took a new token.
            lock (phone.Server.State)
            {
                // A new API token on the server makes the token the phone holds stale, so its next
                // call is refused.
                phone.OnServer(driver).DriverApiToken = Guid.NewGuid();
            }
            Phone.Push(RemoteNotificationType.TopPriorityNotification, "Dispatch", "Call dispatch.");
            // Tapping the notification makes the app call the server with the stale token. That
            // call leads to sign-out, ending on the terms page with the local driver and stops
            // deleted and job 44 unscheduled.
            Assert.True(Phone.Notifications.Tap((int)RemoteNotificationType.TopPriorityNotification));

            phone.Until(() => phone.Page is TermsandConditionsPage);
            Assert.Empty(phone.Db.Query<Driver>().ToList());
            Assert.Empty(phone.Db.Query<LoadStop>().ToList());
            Assert.DoesNotContain(Phone.Scheduler.AllPendingJobs, j => j.Id == 44);
        }
    }
}
