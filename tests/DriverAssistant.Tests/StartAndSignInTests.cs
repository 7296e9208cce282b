/*
 * Tests the app's start and sign-in through the shared Phone fixture. The first test builds the
 * app's main page twice, once after the local database is emptied and once after signing in, and
 * checks which page each start chooses. The second signs in and compares the driver stored on the
 * phone with the stub server's record.
 */
using System.Linq;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages;
using DriverAssistant.Mobile.Pages.Login;
using DriverAssistant.Mobile.Pages.Stops;
using DriverAssistant.Mobile.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace DriverAssistant.Tests
{
    /// <summary>
    /// Jobs 1 and 2: the first page the app shows, and signing in by phone number and SMS code.
    /// </summary>
    [Collection(nameof(Phone))]
    public class StartAndSignInTests
    {
        /// <summary>
        /// One instance is shared by every test in the Phone collection, so database and server
        /// state carry over between tests unless a test purges them.
        /// </summary>
        private readonly Phone phone;

        public StartAndSignInTests(Phone phone)
        {
            this.phone = phone;
        }

        /// <summary>
        /// Starts the app as MainActivity does; the phone keeps showing the app it runs.
        /// </summary>
        private Page Start()
        {
            return UiThread.Invoke(() =>
            {
                // Constructing an App replaces Application.Current, so the running app is saved
                // and put back and only the new app's MainPage is kept.
                var shown = Application.Current;
                var page = new App(DIContainer.Container, null).MainPage;
                Application.Current = shown;
                return page;
            });
        }

        [Fact]
        public void StartShowsTermsWithoutDriverAndRootPageWithOne()
        {
            // With no driver stored, a fresh start must pick the terms page.
            phone.Db.PurgeAllData();
            Assert.IsType<TermsandConditionsPage>(Start());

            // Once a driver is stored, a fresh start picks RootPage, with the menu as flyout and
            // active stops on top of the detail navigation stack.
            phone.SignIn();
            var root = Assert.IsType<RootPage>(Start());
            Assert.IsType<MenuPage>(root.Flyout);
            Assert.IsType<ActiveStopsPage>(((NavigationPage)root.Detail).CurrentPage);
        }

        [Fact]
        public void SignInReadsTheCodeFromTheServersSms()
        {
            var driver = phone.SignIn();

            Assert.IsType<RootPage>(phone.App.MainPage);
            var stored = phone.Stored<Driver>(d => d.Single());
            Assert.Equal(driver.DriverId, stored.DriverId);
            // The stub server's state is read under a lock on that state object.
            lock (phone.Server.State)
            {
                Assert.Equal(phone.Server.State.Drivers.Single(d => d.DriverId == driver.DriverId).DriverApiToken, stored.DriverApiToken);
            }
            Assert.Equal(2, phone.Db.Query<LoadStopGroup>().Count());
        }
    }
}
