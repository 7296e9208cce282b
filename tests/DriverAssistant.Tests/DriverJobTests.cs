/*
 * Tests the driver's own actions on the app's pages through the shared Phone fixture. The actions
 * cover entering a temperature, reading messages from a notification, editing the profile, the
 * settings tools and the browser links. Each test signs in, then taps and answers dialogs through
 * the phone. It sets entries and pickers directly on the UI thread, because those have no tap of
 * their own. Results are checked in three places: the shown page, the local database and the fake
 * server's state, which is always read under a lock on State.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Pages.Controls;
using DriverAssistant.Mobile.Pages.Info;
using DriverAssistant.Mobile.Pages.Login;
using DriverAssistant.Mobile.Pages.Messages;
using DriverAssistant.Mobile.Pages.Stops;
using DriverAssistant.Mobile.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace DriverAssistant.Tests
{
    /// <summary>
    /// Jobs 8, 11, 12, 14 and 15: the driver's own actions on the app's pages, from the page the
    /// app shows after sign-in.
    /// </summary>
    [Collection(nameof(Phone))]
    public class DriverJobTests
    {
        private readonly Phone phone;

        public DriverJobTests(Phone phone)
        {
            this.phone = phone;
        }

        [Fact]
        public async Task TemperatureReadingIsSavedAndUploadedOnce()
        {
            var driver = phone.SignIn();
            // Group 1 of the driver's copy has his id; its second stop asks for temperatures, which
            // the first download into the empty store already records.
            Assert.Contains(phone.Db.Query<LoadStop>().ToList(), s => s.TempReq);
            // The accept's result isn't asserted here. The stop only shows its Add Temperature
            // button after the sync that follows.
            await phone.Resolve<IAuthenticatedAcceptService>().TryToAccept(driver.DriverId);
            phone.Sync();
            var stops = phone.Page;
            // The button's visibility is read on the UI thread through phone.Ui, and the test
            // waits until the synced stop makes it visible.
            phone.Until(() => phone.Ui(() => Phone.Views(stops).OfType<Button>().Single(b => b.Text == "Add Temperature").IsVisible));
            phone.Tap("Add Temperature");
            phone.Until(() => phone.Page is EnterTemperaturePage);

            phone.Tap("Save");
            // With no temperature picked, Save only raises an alert. Answer dismisses it with OK
            // and returns the dialog, so its message can be checked.
            Assert.Equal("Please select a temperature.", phone.Answer("OK").Message);
            var entry = phone.Page;
            // The picker is set directly on the UI thread, since the screen gives a picker no tap.
            UiThread.Invoke(() => Phone.Views(entry).OfType<Picker>().Single().SelectedItem = 38);
            phone.Tap("Save");
            phone.Until(() => phone.Page is ActiveStopsPage);
            phone.Sync();
            phone.Until(() => { lock (phone.Server.State) return phone.Server.State.Temperatures.Any(t => t.DriverId == driver.DriverId); });
            // Waits until the server holds the reading and the local row is marked as received.
            // The sync that follows is what must not send it again.
            phone.Until(() => phone.Db.Query<Temperature>().ToList().All(t => t.ServerReceivedDateTime != null));

            phone.Sync();
            lock (phone.Server.State)
            {
                // Exactly one 38 proves that the extra sync skipped the reading already received.
                Assert.Equal(new[] { 38 }, phone.Server.State.Temperatures.Where(t => t.DriverId == driver.DriverId).Select(t => t.Request.Temperature));
            }
        }

        [Fact]
        public void MessageNotificationOpensMessagesAndReadingMarksThemRead()
        {
            phone.SignIn();
            Phone.Push(RemoteNotificationType.DriverMessage, "New message", "Where are you?");
            Assert.True(Phone.Notifications.Tap((int)RemoteNotificationType.DriverMessage));
            phone.Until(() => phone.Page is DriverMessagesPage);
            var list = (CompanyMessageViewModel)phone.Page.BindingContext;
            // The list fills asynchronously, so the test waits for both company groups before
            // reading them on the UI thread.
            phone.Until(() => phone.Ui(() => list.messageGroups.Count) == 2);
            var groups = phone.Ui(() => list.messageGroups.ToList());
            // Groups come in this order, and the second one's latest message is the text the push
            // announced.
            Assert.Equal(new[] { "RenvaTia", "Fenvalia" }, groups.Select(g => g.CompanyName));
            Assert.Equal("Where are you? The dock closes at 5.", groups[1].LatestMessage);

            var page = phone.Page;
            // Choosing a group in the list opens its conversation.
            UiThread.Invoke(() => Phone.Views(page).OfType<ListView>().Single().SelectedItem = groups[1]);
            phone.Until(() => phone.Page is DriverMessagesPageDetails);
            var details = phone.Page;
            var conversation = (MessageViewModel)details.BindingContext;
            phone.Until(() => phone.Ui(() => conversation.Messages.Count) == 2);
            Assert.Equal("Fenvalia", phone.Ui(() => details.Title));
            Assert.Equal(new[] { "Please make sure you ring the door bell.", "Where are you? The dock closes at 5." }, phone.Ui(() => conversation.Messages.Select(m => m.Message).ToList()));
            // After reading, every message from company 1 is marked Read and every other message
            // stays as it was, not Read.
            phone.Until(() => phone.Db.Query<DriverMessage>().ToList().All(m => (m.MessageStatus == DriverMessageStatus.Read) == (m.CompanyId == 1)));
        }

        [Fact]
        public void ProfileIsSavedAndUploaded()
        {
            var driver = phone.SignIn();
            phone.Menu("Profile");
            phone.Until(() => phone.Page is ProfilePage);
            var page = phone.Page;
            UiThread.Invoke(() =>
            {
                var picker = Phone.Views(page).OfType<Picker>().Single();
                // The picker starts on the driver's state from the signed-in data, California.
                Assert.Equal("California", ((UsState)picker.SelectedItem).Name);
                picker.SelectedItem = UsState.All.Single(s => s.Abbreviation == "TX");
                var entries = Phone.Views(page).OfType<Entry>().ToList();
                // The first entry is the license number and the second the DOT number, as the
                // server check below confirms.
                entries[0].Text = "T7654321";
                entries[1].Text = "2718281";
            });
            phone.Tap("Save");
            // Saving ends with a confirmation, which must be dismissed before the phone can
            // continue.
            phone.Answer("OK");

            phone.Sync();
            phone.Until(() =>
            {
                lock (phone.Server.State) return (phone.OnServer(driver).DriversLicenseState, phone.OnServer(driver).DriversLicenseNumber, phone.OnServer(driver).DOTNumber) == ("TX", "T7654321", "2718281");
            });
            // The local driver row stays Dirty until the upload succeeds.
            phone.Until(() => !phone.Db.Query<Driver>().First().Dirty);
        }

        [Fact]
        public async Task SettingsToolsDoWhatTheySay()
        {
            var driver = phone.SignIn();
            phone.Menu("Settings");
            phone.Until(() => phone.Page is SettingsPage);
            var settings = phone.Page;

            phone.Tap("VIEW LOGS");
            phone.Until(() => phone.Page is JobLogPage);
            Assert.Contains(((JobLogPage)phone.Page).Logs, l => l.Contains("Successfully Scheduled Job"));
            // Pops and removals work on the detail stack: a second log page, the first removed
            // under it, then back to the settings, whose refresh timer runs again.
            var navigation = phone.Resolve<INavigateService>();
            var logs = phone.Page;
            await phone.Ui(async () => await navigation.PushAsync<JobLogPage>());
            // phone.Run removes the first log page, which now sits under the second one.
            phone.Run(() => navigation.RemovePage(logs));
            await phone.Ui(async () => await navigation.PopAsync(false));
            phone.Until(() => phone.Page == settings);
            await phone.Ui(async () => await navigation.PushAsync<JobLogPage>());
            await phone.Ui(async () => await navigation.PushAsync<JobLogPage>());
            // Pops are tried both without animation and, below, with it. Both must land on the
            // settings page.
            await phone.Ui(async () => await navigation.PopToRootAsync(false));
            phone.Until(() => phone.Page == settings);
            await phone.Ui(async () => await navigation.PushAsync<JobLogPage>());
            await phone.Ui(async () => await navigation.PopToRootAsync());
            phone.Until(() => phone.Page == settings);
            // The settings page's refresh timer sits in the private field SettingsChecker, and it
            // must be running again after the pages above it are popped.
            var timer = typeof(SettingsPage).GetField("SettingsChecker", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True(phone.Ui(() => ((System.Timers.Timer)timer.GetValue(settings))?.Enabled) == true);

            // No pass is under way when the driver taps Sync Now, so the tap runs one.
            phone.Sync();
            lock (phone.Server.State)
            {
                // The message is added on the server only after the pass has finished, so only the
                // Sync Now tap can bring it down.
                phone.Server.State.Messages.Add(new Contracts.DriverApi.DriverMessageResponse { MessageId = driver.DriverId + 500, DriverId = driver.DriverId, CompanyId = 1, Message = "Dock 4 is free.", CreatedDateTime = DateTimeOffset.Now });
            }
            phone.Tap("Sync Now");
            phone.Until(() => phone.Db.Query<DriverMessage>().ToList().Any(m => m.Message == "Dock 4 is free."));

            try
            {
                DeviceState.Location = new Location(34.05, -118.25);
                // The test waits for Send Status to become enabled once a location exists before
                // it taps the button.
                phone.Until(() => phone.Ui(() => Phone.Views(settings).OfType<Button>().Single(b => b.Text == "Send Status").IsEnabled));
                phone.Tap("Send Status");
                phone.Until(() => { lock (phone.Server.State) return phone.Server.State.Locations.Any(l => l.DriverId == driver.DriverId && l.Request.Latitude == 34.05 && l.Request.Longitude == -118.25); });
            }
            finally
            {
                DeviceState.Location = null;
            }

            // Clears the temperature notification first, so the Test button alone must post it.
            Phone.Notifications.Cancel((int)RemoteNotificationType.EnterTemperature);
            phone.Tap("Test");
            Assert.True(Phone.Notifications.ActiveNotifications.ContainsKey((int)RemoteNotificationType.EnterTemperature));

            phone.Tap("Delete");
            // Delete asks for confirmation. Answering Delete signs the driver out, clears local
            // data and unschedules job 44.
            phone.Answer("Delete");
            phone.Until(() => phone.Page is TermsandConditionsPage);
            Assert.Empty(phone.Db.Query<Driver>().ToList());
            Assert.Empty(phone.Db.Query<LoadStopGroup>().ToList());
            Assert.DoesNotContain(Phone.Scheduler.AllPendingJobs, j => j.Id == 44);
        }

        [Fact]
        public void TermsPrivacyAndPortalOpenInTheBrowser()
        {
            phone.SignIn();
            // Output is cleared, so only the three opens from these menu items are compared.
            phone.Output.Clear();
            foreach (var title in new[] { "Terms", "Privacy", "Web Portal" })
            {
                phone.Menu(title);
            }
            // Waits for the phone to finish handling the menu taps before the browser opens are
            // compared.
            phone.Idle();
            // The terms and privacy links are fixed addresses, while the portal is the fake
            // server's own address with a trailing slash.
            Assert.Equal(new[] { "open https://company.example/terms-and-conditions/", "open https://company.example/privacy-policy-2/", "open " + phone.Server.Url + "/" }, phone.Output);
        }
    }
}
