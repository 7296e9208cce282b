/*
 * Checks rules the app decides from its local rows alone, with each test starting from empty
 * tables. Group and Stop write groups, stops and Temperature tasks straight into the database,
 * giving stops and tasks the id group times ten plus index, so each test can name exactly the rows
 * it expects back. Menu counts, tracking schedules and cleanup are read through services resolved
 * from the phone. The SMS and log tests go through an Android broadcast and the log file.
 */
using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Droid.Helpers;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Models.Messages;
using DriverAssistant.Mobile.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;
using AndroidApp = Android.App.Application;

namespace DriverAssistant.Tests
{
    /// <summary>
    /// The rules the jobs rest on that the app decides from its own rows: wire numbers, menu counts,
    /// the location and temperature windows, purges and cleanup, SMS code parsing, the job log.
    /// </summary>
    [Collection(nameof(Phone))]
    public class RuleTests
    {
        private readonly Phone phone;

        public RuleTests(Phone phone)
        {
            this.phone = phone;
            // xUnit builds a new instance per test, so this purge runs before every test and
            // clears rows left behind by the shared Phone.
            phone.Db.PurgeAllData();
        }

        /// <summary>
        /// A group with its stops, each stop with a Temperature task every 60 minutes.
        /// </summary>
        private void Group(int id, LoadStopStatus status, params LoadStop[] stops)
        {
            phone.Db.Insert(new LoadStopGroup { LoadStopGroupId = id, LoadStopGroupStatus = status });
            for (var i = 0; i < stops.Length; i++)
            {
                // Group 3's stops become 30, 31 and 32; the scheme assumes fewer than ten stops
                // per group.
                stops[i].LoadStopId = id * 10 + i;
                stops[i].LoadStopGroupId = id;
                phone.Db.Insert(stops[i]);
                // Each stop gets one Temperature task with the stop's id, and its 60-minute
                // interval is what the temperature cases measure readings against.
                var task = new BaseLoadStopComponent { LoadStopComponentId = id * 10 + i, LoadStopId = id * 10 + i, ComponentType = ComponentType.Temperature };
                task.SetComponent(new TemperatureComponent { IntervalMinutes = 60 });
                phone.Db.Insert(task);
            }
        }

        /// <summary>
        /// done marks the stop finished now; openHours moves its open time away from now, with a
        /// negative value placing it in the past.
        /// </summary>
        private static LoadStop Stop(bool done = false, int openHours = 0, bool tempReq = false) => new LoadStop
        {
            CompletedDateTime = done ? DateTime.UtcNow : (DateTime?)null,
            OpenDateTimeOffset = DateTimeOffset.Now.AddHours(openHours),
            TempReq = tempReq
        };

        /// <summary>
        /// Each space-separated name is one spelling of the same number, so Accepted, Active and
        /// In_Transit must all serialize as 2.
        /// </summary>
        [Theory]
        [InlineData(typeof(LoadStopStatus), "Assigned Pending TenderPending", 0)]
        [InlineData(typeof(LoadStopStatus), "Rejected", 1)]
        [InlineData(typeof(LoadStopStatus), "Accepted Active In_Transit", 2)]
        [InlineData(typeof(LoadStopStatus), "TransferOpenToInArrivalYard", 7)]
        [InlineData(typeof(LoadStopStatus), "TransferOpenToInArrivalYardWithWarning", 8)]
        [InlineData(typeof(ComponentType), "Accessorials Accessorial", 0)]
        [InlineData(typeof(ComponentType), "BarCodeScan Barcode", 2)]
        [InlineData(typeof(ComponentType), "ImageCapture Picture", 9)]
        [InlineData(typeof(ComponentType), "ShipmentStatusChange ShipmentStatus", 11)]
        [InlineData(typeof(ComponentType), "SignatureCapture Signature eSignature", 12)]
        [InlineData(typeof(ComponentType), "Temperature Mobile_Message_Required", 13)]
        [InlineData(typeof(RemoteNotificationType), "General", 1000)]
        [InlineData(typeof(RemoteNotificationType), "TopPriorityNotification", 1001)]
        [InlineData(typeof(RemoteNotificationType), "DriverMessage", 2000)]
        [InlineData(typeof(RemoteNotificationType), "LoadStop", 3000)]
        [InlineData(typeof(RemoteNotificationType), "Temperature EnterTemperature", 4000)]
        [InlineData(typeof(RemoteNotificationType), "RemindInstallApp", 4001)]
        [InlineData(typeof(RemoteNotificationType), "RemindAcceptLoad", 4002)]
        public void NamesKeepTheirWireNumbers(Type type, string names, int wire)
        {
            foreach (var name in names.Split(' '))
            {
                // Newtonsoft writes an enum as its number unless told otherwise, so the JSON text
                // equals wire.ToString().
                Assert.Equal(wire.ToString(), JsonConvert.SerializeObject(Enum.Parse(type, name)));
            }
        }

        [Fact]
        public void MenuCountsOffersByGroupAndLoadsByStop()
        {
            // Only group 1 is Pending, yet it has two stops. Rejected is 3 for groups 4, 5 and 6,
            // though group 6 has no stops, so offers and rejections count groups. Active 2 and
            // Completed 3 can only come from stops, since one group holds each of those statuses.
            Group(1, LoadStopStatus.Pending, Stop(), Stop());
            Group(2, LoadStopStatus.Active, Stop(), Stop(), Stop(done: true));
            Group(3, LoadStopStatus.Completed, Stop(done: true), Stop(done: true), Stop());
            Group(4, LoadStopStatus.Rejected, Stop());
            Group(5, LoadStopStatus.Expired, Stop());
            Group(6, LoadStopStatus.TransferOpenToInArrivalYard);

            var counts = phone.Ui(() =>
            {
                // A freshly resolved menu is refreshed inside the same call so it reads the rows
                // just inserted.
                var menu = phone.Resolve<MenuPageViewModel>();
                menu.Refresh();
                return menu.MasterPageItems.Take(4).Select(i => i.Count).ToArray();
            });

            // Pending, Active, Completed, Rejected.
            Assert.Equal(new[] { 1, 2, 3, 3 }, counts);
        }

        /// <summary>
        /// Worked cases: one accepted stop opening in 1 hour or 3 hours ago is due, and one opening
        /// in 3 hours or 5 hours ago is not. Stops at +3 and -5 are due because the span between
        /// them covers now, while stops at +3 and +5 are not. The Assigned group with a stop
        /// opening now is not due.
        /// </summary>
        [Theory]
        [InlineData(LoadStopStatus.Accepted, true, 1)]
        [InlineData(LoadStopStatus.Accepted, true, -3)]
        [InlineData(LoadStopStatus.Accepted, false, 3)]
        [InlineData(LoadStopStatus.Accepted, false, -5)]
        [InlineData(LoadStopStatus.Accepted, true, 3, -5)]
        [InlineData(LoadStopStatus.Accepted, false, 3, 5)]
        [InlineData(LoadStopStatus.Assigned, false, 0)]
        public void LocationIsDueWhenAnAcceptedStopOrTheSpanToTheNextOneMeetsMinus4To2Hours(LoadStopStatus status, bool due, params int[] openHours)
        {
            Group(1, status, openHours.Select(h => Stop(openHours: h)).ToArray());

            Assert.Equal(due, phone.Resolve<ILocationTrackingSchedule>().IsTrackingDueAsync().Result);
        }

        [Theory]
        [InlineData(false, null, false, false)]
        [InlineData(true, null, true, true)]
        [InlineData(true, 10, true, false)]
        [InlineData(true, 90, true, true)]
        public void TemperatureIsDueWithoutAReadingWithinTheInterval(bool tempReq, int? readingMinutesAgo, bool tracking, bool due)
        {
            // The second stop is finished with TempReq set, and the first case shows it does not
            // start tracking. With no reading the check is due; a reading 10 minutes ago sits
            // inside the 60-minute interval, so it is not due; a reading 90 minutes ago is past
            // it, so it is due.
            Group(1, LoadStopStatus.Accepted, Stop(tempReq: tempReq), Stop(done: true, tempReq: true));
            if (readingMinutesAgo != null)
            {
                // The reading is tied to no stop, yet the 10-minute case shows it still counts.
                phone.Db.Insert(new Temperature { Temp = 40, CompletedDateTimeOffset = DateTimeOffset.Now.AddMinutes(-readingMinutesAgo.Value) });
            }

            var schedule = phone.Resolve<ITemperatureTrackingSchedule>();
            Assert.Equal(tracking, schedule.IsTrackingAsync().Result);
            Assert.Equal(due, schedule.IsTrackingDueAsync().Result);
        }

        [Fact]
        public void PurgingLoadsKeepsTheDriverAndPurgingAllEmptiesEveryTable()
        {
            phone.Db.Insert(new Driver { DriverId = 1, DriverApiToken = Guid.NewGuid() });
            phone.Db.Insert(new Company { CompanyId = 1 });
            phone.Db.Insert(new DriverMessage { MessageId = 1 });
            phone.Db.Insert(new DriverLocation());
            phone.Db.Insert(new Temperature());
            Group(1, LoadStopStatus.Accepted, Stop(), Stop());

            // Purging loads keeps the driver, company, message, location and temperature rows and
            // clears groups, stops and tasks, in the order Counts lists them.
            phone.Db.PurgeLoadStopsAsync().Wait();
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 0, 0, 0 }, Counts());

            phone.Db.PurgeAllData();
            // new int[8] is eight zeros, one per table.
            Assert.Equal(new int[8], Counts());
        }

        private int[] Counts() => new[]
        {
            phone.Db.Query<Driver>().Count(), phone.Db.Query<Company>().Count(), phone.Db.Query<DriverMessage>().Count(),
            phone.Db.Query<DriverLocation>().Count(), phone.Db.Query<Temperature>().Count(),
            phone.Db.Query<LoadStopGroup>().Count(), phone.Db.Query<LoadStop>().Count(), phone.Db.Query<BaseLoadStopComponent>().Count()
        };

        [Fact]
        public void CleanupRemovesOnlyThatStatusWithItsStopsAndTasks()
        {
            // Group 2's status name only extends the cleaned one and must survive, which shows the
            // match is on the exact status.
            Group(1, LoadStopStatus.TransferOpenToInArrivalYard, Stop(), Stop());
            Group(2, LoadStopStatus.TransferOpenToInArrivalYardWithWarning, Stop());
            Group(3, LoadStopStatus.Accepted, Stop());

            phone.Resolve<ICleanupLoadStops>().CleanupAsync(LoadStopStatus.TransferOpenToInArrivalYard).Wait();

            // Group 1 goes along with stops 10 and 11 and their tasks, while the stops and tasks
            // of groups 2 and 3, ids 20 and 30, remain.
            Assert.Equal(new[] { 2, 3 }, phone.Db.Query<LoadStopGroup>().ToList().Select(g => g.LoadStopGroupId).OrderBy(i => i));
            Assert.Equal(new[] { 20, 30 }, phone.Db.Query<LoadStop>().ToList().Select(s => s.LoadStopId).OrderBy(i => i));
            Assert.Equal(new[] { 20, 30 }, phone.Db.Query<BaseLoadStopComponent>().ToList().Select(c => c.LoadStopId).OrderBy(i => i));
        }

        /// <summary>
        /// A message with no code yields an empty string rather than null, which also ends the wait
        /// below.
        /// </summary>
        [Theory]
        [InlineData("DriverAssistant code: 123456 Welcome to DriverAssistant! Ab3dE5fG7h9", "123456")]
        [InlineData("Welcome to DriverAssistant!", "")]
        public void SmsReceiverTakesTheDigitsBetweenTheColonAndWelcome(string sms, string code)
        {
            string received = null;
            var subscriber = new object();
            var center = phone.Resolve<IMessagingCenter>();
            center.Subscribe<SMSCodeReceivedEvent>(subscriber, SMSCodeReceivedEvent.name, e => received = e.Code);
            // The handler is removed in finally so that a failed wait leaves nothing subscribed on
            // the messaging center for later tests.
            try
            {
                // A successful SmsRetriever broadcast is sent through the Android context so that
                // the app's own receiver parses the text.
                var intent = new Intent(SmsRetriever.SmsRetrievedAction);
                intent.PutExtra(SmsRetriever.ExtraStatus, new Statuses(CommonStatusCodes.Success));
                intent.PutExtra(SmsRetriever.ExtraSmsMessage, sms);
                AndroidApp.Context.SendBroadcast(intent);
                phone.Until(() => received != null);
            }
            finally
            {
                center.Unsubscribe<SMSCodeReceivedEvent>(subscriber, SMSCodeReceivedEvent.name);
            }

            Assert.Equal(code, received);
        }

        [Fact]
        public void JobLogKeepsItsNewest50LinesInOrder()
        {
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "myfile.txt"));
            for (var i = 1; i <= 101; i++)
            {
                LogtoFileHelper.WriteExtra("line " + i);
            }

            Assert.Equal(Enumerable.Range(52, 50).Select(i => "line " + i), LogtoFileHelper.Read());
        }

        /// <summary>
        /// The debug initializer seeds a fresh file through DriverContext; an instant written under
        /// one name reads back under the other, also inside a SQL Where.
        /// </summary>
        [Fact]
        public void DebugSeedReadsBackTypedAndInstantsKeepBothNames()
        {
            var home = Environment.GetEnvironmentVariable("HOME");
            // HOME points at a new temp folder only while DriverContext is built, so the debug
            // initializer seeds a fresh file there; restoring it at once keeps later tests on the
            // shared database.
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("seeded-").FullName);
            var db = new DriverContext(new OfflineDebugDBInitializer(), new FileDBConnectionString());
            Environment.SetEnvironmentVariable("HOME", home);

            // Seeded stop 1 is read both in memory, after ToList, and by the SQL count below, and
            // both must find 15 tasks.
            var components = db.Query<BaseLoadStopComponent>().ToList().Where(c => c.LoadStopId == 1).ToList();
            Assert.Equal(15, db.Query<BaseLoadStopComponent>().Where(c => c.LoadStopId == 1).Count());
            Assert.Equal(15, components.Single(c => c.ComponentType == ComponentType.Temperature).GetComponent<TemperatureComponent>().IntervalMinutes);

            var stop = db.Get<LoadStop>(1);
            // Writing CompletedDateTimeOffset must show up as the UTC value of CompletedDateTime,
            // both in a SQL Where and on a fresh Get.
            stop.CompletedDateTimeOffset = DateTimeOffset.Now;
            db.Update(stop);
            Assert.Equal(1, db.Query<LoadStop>().Where(e => e.CompletedDateTime != null).Count());
            Assert.Equal(stop.CompletedDateTimeOffset.Value.UtcDateTime, db.Get<LoadStop>(1).CompletedDateTime);

            // Only the first reading has a server-received time, so the null filter on
            // ServerReceivedDateTime must pick the one at 41.
            db.Insert(new Temperature { Temp = 40, ServerReceivedDateTimeOffset = DateTimeOffset.Now });
            db.Insert(new Temperature { Temp = 41 });
            Assert.Equal(41, db.Query<Temperature>().Where(t => t.ServerReceivedDateTime == null).First().Temp);
        }
    }
}
