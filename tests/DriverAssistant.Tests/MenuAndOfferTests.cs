/*
 * Drives the signed-in app through the Phone collection fixture to check the flyout's counts and
 * pages, the two answers to pending offers as they reach the server, and how rejected and expired
 * loads are listed. Tests change the driver's groups with Dispatch and call Sync before reading
 * the app. They poll with Until instead of asserting at once, and read server state only while
 * holding a lock on phone.Server.State.
 */
using System;
using System.Linq;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Pages;
using DriverAssistant.Mobile.Pages.Info;
using DriverAssistant.Mobile.Pages.Stops;
using DriverAssistant.Mobile.ViewModels;
using Xunit;

namespace DriverAssistant.Tests
{
    /// <summary>
    /// Jobs 3, 4 and 10: the side menu's counts and pages, an offer accepted and another
    /// rejected, and the loads no longer offered nor taken.
    /// </summary>
    [Collection(nameof(Phone))]
    public class MenuAndOfferTests
    {
        private readonly Phone phone;

        public MenuAndOfferTests(Phone phone)
        {
            this.phone = phone;
        }

        [Fact]
        public void MenuCountsFollowTheLoadsAndItsEntriesOpenTheirPages()
        {
            var driver = phone.SignIn();
            var root = phone.Ui(() => (RootPage)phone.App.MainPage);
            var menu = phone.Ui(() => (MenuPageViewModel)root.Flyout.BindingContext);
            // Closing and then reopening the flyout makes IsPresented change even when it was
            // already open, before the counts are read.
            int[] Counts()
            {
                phone.Run(() => { root.IsPresented = false; root.IsPresented = true; });
                return phone.Ui(() => menu.MasterPageItems.Take(4).Select(i => i.Count).ToArray());
            }

            // Pending, Active, Completed, Rejected.
            Assert.Equal(new[] { 2, 0, 0, 0 }, Counts());
            // The first group becomes Accepted with one stop finished and the second becomes
            // Canceled, so the counts move from 2,0,0,0 to 0,1,1,1: the accepted group shows under
            // both Active and Completed, and the canceled group counts as Rejected.
            phone.Dispatch(driver, g =>
            {
                g[0].LoadStopGroupStatus = LoadStopStatus.Accepted;
                g[0].LoadStops.First().CompletedDateTime = DateTimeOffset.Now;
                g[1].LoadStopGroupStatus = LoadStopStatus.Canceled;
            });
            phone.Sync();
            Assert.Equal(new[] { 0, 1, 1, 1 }, Counts());

            // Each pass reopens the flyout and taps the entry by its label, then checks the page
            // type and that choosing an entry closed the flyout.
            foreach (var (entry, page) in new[] { ("Pending Stops", typeof(PendingStopsGroupListPage)), ("Completed Stops", typeof(CompletedStopsPage)),
                ("Rejected Stops", typeof(RejectedStopsPage)), ("Profile", typeof(ProfilePage)), ("Settings", typeof(SettingsPage)), ("Active Stops", typeof(ActiveStopsPage)) })
            {
                phone.Run(() => root.IsPresented = true);
                phone.Menu(entry);
                Assert.IsType(page, phone.Page);
                Assert.False(phone.Ui(() => root.IsPresented));
            }
        }

        [Fact]
        public void OfferAcceptedAndOfferRejectedReachTheServer()
        {
            // The driver's two groups have ids DriverId and DriverId + 1, so with DriverId 7, n is
            // 6 and the checks below read only ids 7 and 8.
            var n = phone.SignIn().DriverId - 1;
            phone.Menu("Pending Stops");
            var offers = phone.Model<PendingStopsListViewModel>();

            foreach (var answer in new[] { "Accept", "Reject" })
            {
                // Accept answers the first offer; the loop then waits for the list to come back
                // with an offer left, and Reject answers that remaining one.
                phone.Until(() => phone.Page is PendingStopsGroupListPage && phone.Ui(() => offers.LoadStopGroup.Any()));
                phone.Row(phone.Ui(() => offers.LoadStopGroup.First()));
                Assert.IsType<ApprovalDetailPage>(phone.Page);
                phone.Tap(answer);
            }

            // The rejection goes up with the next pass.
            phone.Until(() => phone.Page is PendingStopsGroupListPage);
            phone.Sync();
            // Groups orders by id, so the server copy must read Accepted for n + 1 and Rejected
            // for n + 2.
            phone.Until(() => Groups(n, g => g.LoadStopGroupStatus).SequenceEqual(new[] { LoadStopStatus.Accepted, LoadStopStatus.Rejected }));
            lock (phone.Server.State)
            {
                // There must be exactly one recorded update per group, because a repeated upload
                // of either answer would add a pair and fail the Equal.
                Assert.Equal(new[] { (n + 1, LoadStopStatus.Accepted), (n + 2, LoadStopStatus.Rejected) },
                    phone.Server.State.GroupStatusUpdates.Where(u => u.Id > n && u.Id <= n + 2).Select(u => (u.Id, u.Request.Status)));
            }
            phone.Until(() => phone.Page is PendingStopsGroupListPage && phone.Ui(() => offers.ShowEmptyMessage));
            // No local group may stay Dirty, the flag an offline accept leaves set, so both
            // answers must have gone up.
            phone.Until(() => !phone.Db.Query<Mobile.Models.LoadStopGroup>().ToList().Any(g => g.Dirty));
        }

        [Fact]
        public void LoadsNeitherOfferedNorTakenAreListedAsRejected()
        {
            var driver = phone.SignIn();
            phone.Dispatch(driver, g =>
            {
                g[0].LoadStopGroupStatus = LoadStopStatus.Rejected;
                g[1].LoadStopGroupStatus = LoadStopStatus.Expired;
            });
            phone.Sync();
            phone.Menu("Rejected Stops");
            var list = phone.Model<RejectedStopsViewModel>();

            phone.Until(() => phone.Ui(() => list.LoadStopGroup.Count) == 2);
            Assert.Equal(new[] { "Rejected: Irvine, CA to Baldwin Park, CA", "Expired: Tustin, CA to Irvine, CA" },
                phone.Ui(() => list.LoadStopGroup.Select(c => $"{c.Status}: {c.Stops.Single().Origin} to {c.Stops.Single().Destination}").ToArray()));
        }

        /// <summary>
        /// Projects each of the driver's two server groups under the state lock, in id order so
        /// callers can compare sequences; groups with other ids are ignored.
        /// </summary>
        private T[] Groups<T>(int n, Func<Contracts.LoadStopGroupDriverResponse, T> read)
        {
            lock (phone.Server.State)
            {
                return phone.Server.State.LoadStopGroups.Where(g => g.LoadStopGroupId > n && g.LoadStopGroupId <= n + 2).OrderBy(g => g.LoadStopGroupId).Select(read).ToArray();
            }
        }
    }
}
