/*
 * Checks how the app behaves when server calls fail or cannot go out: a spent sign-in code,
 * refused phone numbers, HttpDataHelper's three failure callbacks, the offline location queue and
 * the outcomes of accepting an offer. Offline mode and position are faked through the static
 * DeviceState switches. Each test sets them back in finally because the Phone fixture and its app
 * are shared by the whole collection. Server effects are read from phone.Server.State under its
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DriverAssistant.Mobile.BackgroundSync;
using DriverAssistant.Mobile.EventModels;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Services;
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Essentials;
using Xunit;

namespace DriverAssistant.Tests
{
    /// <summary>
    /// The error paths of the app's calls to the server: refused codes and phone numbers, denied,
    /// offline and unreachable requests, and the location queue kept while offline.
    /// </summary>
    [Collection(nameof(Phone))]
    public class ServerRuleTests
    {
        private readonly Phone phone;

        public ServerRuleTests(Phone phone)
        {
            this.phone = phone;
        }

        [Fact]
        public void AUsedCodeIsDeniedAndStoresNoDriver()
        {
            var driver = phone.SignIn();
            // The regex takes the digits between ": " and the next space of the SMS sent at
            // sign-in, a code already used; PurgeAllData then forgets the driver so the login
            // starts from nothing.
            var used = Regex.Match(phone.Sms(driver.DriverPhoneNumber), @": (\d+) ").Groups[1].Value;
            phone.Db.PurgeAllData();

            var login = phone.Ui(() => phone.Resolve<AuthenticationViewModel>());
            phone.Ui(() =>
            {
                login.Password = used;
                return login.TryAuthenticate();
            }).Wait();

            Assert.Equal("The code was not accepted. Check it or request a new one.", phone.Ui(() => login.StatusText));
            // A denied code must leave no Driver row behind.
            Assert.Empty(phone.Db.Query<Driver>().ToList());
        }

        /// <summary>
        /// Both numbers go to the server and its 400 reply is shown; the digits sent, such as
        /// 555123 for (555) 123, must not have received an SMS.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("(555) 123")]
        public void ARefusedPhoneNumberShowsTheServersAnswer(string number)
        {
            var verification = phone.Ui(() => phone.Resolve<PhoneNumberVerificationViewModel>());
            phone.Ui(() =>
            {
                verification.PhoneNumber = number;
                verification.TryAgain.Execute(null);
                return 0;
            });
            phone.Until(() => phone.Ui(() => verification.IsNotLoading));

            Assert.Contains("400 (Bad Request)", phone.Ui(() => verification.StatusText));
            lock (phone.Server.State)
            {
                Assert.DoesNotContain(new string(number.Where(char.IsDigit).ToArray()), phone.Server.State.SmsByPhone.Keys);
            }
        }

        [Theory]
        [InlineData(false, false, "denied")]
        [InlineData(true, false, "no network")]
        [InlineData(false, true, "error")]
        public void HttpDataHelperReportsDeniedOfflineAndUnreachableWithoutThrowing(bool offline, bool unreachable, string reported)
        {
            phone.Db.PurgeAllData();
            phone.Db.Insert(new Driver { DriverId = 1, DriverApiToken = Guid.NewGuid() });
            const string variable = "DRIVERASSISTANT_API_URL";
            var url = Environment.GetEnvironmentVariable(variable);
            if (unreachable)
            {
                // A listener on port 0 gets a free loopback port and is stopped at once, leaving a
                // URL whose port nothing listens on.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var closed = new UriBuilder(url) { Port = ((IPEndPoint)listener.LocalEndpoint).Port };
                listener.Stop();
                Environment.SetEnvironmentVariable(variable, closed.ToString());
            }
            var http = new HttpDataHelper(phone.Resolve<IAppSettings>());
            // The variable is restored before the request is made, so HttpDataHelper must take its
            // address when it is constructed.
            Environment.SetEnvironmentVariable(variable, url);
            var events = new List<string>();
            // Online, a random token the server never issued gives only denied; with the network
            // off there is only no network; the closed port gives only error. Each run must report
            // exactly one event and throw nothing.
            DeviceState.NetworkOn = !offline;
            try
            {
                var response = http.GetDataAsync<string>(new HttpEvents
                {
                    OnAccessDenied = () => events.Add("denied"),
                    NoNetworkEvent = () => events.Add("no network"),
                    OnError = message => events.Add("error")
                }, "odata/DriverMessagesOdata").Result;
                Assert.False(response.IsSuccess);
            }
            finally
            {
                DeviceState.NetworkOn = true;
            }

            Assert.Equal(new[] { reported }, events);
        }

        [Fact]
        public async Task TheOfflineLocationQueueDropsItsOldestHalfWhenFullAndUploadsAtOnce()
        {
            var driver = phone.SignIn();
            foreach (var queued in phone.Db.Query<DriverLocation>().ToList())
            {
                phone.Db.Delete(queued);
            }
            // The queue is refilled with 2881 rows whose Latitude equals their index, 0 to 2880.
            phone.Db.InsertAll(Enumerable.Range(0, 2881).Select(i => new DriverLocation { Latitude = i, CreatedDateTimeOffset = DateTimeOffset.Now }).ToList());
            var sync = phone.Resolve<IGeolocationServerSync>();
            var fix = DeviceState.Location;
            DeviceState.Location = new Location(-45, 90);
            DeviceState.NetworkOn = false;
            try
            {
                await sync.SyncAsync(true);
            }
            finally
            {
                DeviceState.NetworkOn = true;
                DeviceState.Location = fix;
            }

            var kept = phone.Db.Query<DriverLocation>().OrderBy(l => l.DriverLocationId).ToList().Select(l => l.Latitude).ToList();
            // The offline sync with a new fix dropped rows 0 to 1439, kept rows 1440 to 2880 in
            // insertion order, and appended the fix at latitude -45 last.
            Assert.Equal(Enumerable.Range(1440, 1441).Select(i => (double)i).Append(-45), kept);

            int sent;
            // Counting this driver's locations already on the server lets the check below skip
            // them and compare only what the online sync uploads.
            lock (phone.Server.State) sent = phone.Server.State.Locations.Count(l => l.DriverId == driver.DriverId);
            await sync.SyncAsync();

            // The online sync empties the local queue and sends the kept rows in the same order.
            Assert.Empty(phone.Db.Query<DriverLocation>().ToList());
            lock (phone.Server.State)
            {
                Assert.Equal(kept, phone.Server.State.Locations.Where(l => l.DriverId == driver.DriverId).Skip(sent).Select(l => l.Request.Latitude));
            }
        }

        /// <summary>
        /// Accepting an offer (groups 1 and 2 of the driver's copy have ids DriverId and DriverId + 1):
        /// null while offline (kept for the next sync), true once the server
        /// takes it, false when the server no longer has the load for this driver.
        /// </summary>
        [Fact]
        public async Task AcceptingTellsOfflineTakenAndRefused()
        {
            var driver = phone.SignIn();
            var accept = phone.Resolve<IAuthenticatedAcceptService>();
            // Offline the answer is null and the group stays Dirty for the next sync; online, the
            // same group is then taken.
            DeviceState.NetworkOn = false;
            try
            {
                Assert.Null(await accept.TryToAccept(driver.DriverId));
            }
            finally
            {
                DeviceState.NetworkOn = true;
            }
            Assert.True(phone.Db.Get<LoadStopGroup>(driver.DriverId).Dirty);
            Assert.True(await accept.TryToAccept(driver.DriverId));

            // Dispatch clears the second group's DriverId, so the server no longer holds that load
            // for this driver and refuses it.
            phone.Dispatch(driver, groups => groups[1].DriverId = 0);
            Assert.False(await accept.TryToAccept(driver.DriverId + 1));
        }
    }
}
