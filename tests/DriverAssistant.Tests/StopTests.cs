/*
 * Tests the active-stop flow through the shared Phone fixture. Each test signs in, takes the first
 * offer and opens a stop. It then works the component cards by pressing buttons and setting
 * pickers, entries and pads, and polls the stub server under lock until the expected uploads and
 * status changes appear. Server ids are located as offsets from n, which is the driver id minus
 * one. The helpers switch the process time zone, read server state under its lock, select a picker
 * item, and render a barcode PNG that serves both as scanner input and as the camera's photo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DriverAssistant.Contracts;
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Pages;
using DriverAssistant.Mobile.Pages.Components;
using DriverAssistant.Mobile.Pages.Controls;
using DriverAssistant.Mobile.Pages.Stops;
using DriverAssistant.Mobile.ViewModels;
using DriverAssistant.Mobile.ViewModels.Components;
using SignaturePad.Forms;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;

namespace DriverAssistant.Tests
{
    /// <summary>
    /// Jobs 5, 6, 7 and 9: the active stops list, a stop's components filled in and uploaded, the
    /// stop and its load completed, and the completed stop's results.
    /// </summary>
    [Collection(nameof(Phone))]
    public class StopTests
    {
        private readonly Phone phone;

        public StopTests(Phone phone)
        {
            this.phone = phone;
        }

        [Fact]
        public void ActiveStopsShowTheTakenLoadRefreshFromTheServerAndOpenDirections()
        {
            var driver = phone.SignIn();
            phone.TakeFirstOffer();
            var list = phone.Model<ActiveStopsViewModel>();
            // The local function re-reads the rows on every call, so the polls below see the list
            // after a refresh.
            List<LoadStopViewModel> Rows() => phone.Rows<ActiveStopsViewModel>(l => l.LoadStopGroup);
            Assert.Equal(new[] { "Best Buy", "In N Out Burger" }, Rows().Select(r => r.DestinationName));

            // No pass is under way when the driver pulls to refresh, so the pull runs one.
            phone.Sync();
            // This renames the first group's last stop. The wait ends only when IsRefreshing is
            // false and the new name appears in a row.
            phone.Dispatch(driver, g => g[0].LoadStops.Last().DestinationName = "In N Out Burger #2");
            phone.Run(() => list.RefreshCommand.Execute(null));
            phone.Until(() => !phone.Ui(() => list.IsRefreshing) && Rows().Any(r => r.DestinationName == "In N Out Burger #2"));

            // Output written before the tap is skipped, so the match can only come from opening
            // directions for the first row, Best Buy at 33.684566,-117.826508.
            var shown = phone.Output.Count;
            var first = Rows().First();
            phone.Run(() => first.OpenGoogleMaps.Execute(null));
            Assert.Contains(phone.Output.Skip(shown), o => o.StartsWith("map 33.684566,-117.826508 \"Best Buy\""));
        }

        [Fact]
        public void EachComponentOfTheSeededStopIsCompletedAndUploaded()
        {
            // Component update ids for this driver's stop run from n+1 to n+13. For driver 5, n is
            // 4, ids 5 to 17 are checked, and they are keyed 1 to 13 in the expected table.
            var n = phone.SignIn().DriverId - 1;
            phone.TakeFirstOffer();
            var stop = phone.OpenStop("Best Buy", 11);
            var png = BarcodePng("PALLET-0042");
            var shown = phone.Output.Count;

            // The appointment falls on the other side of a daylight-saving change from today.
            var zone = Environment.GetEnvironmentVariable("TZ");
            // summer is true when New York is not on daylight time now, so the appointment always
            // lands on the other side of the change. In January the date is 15 July next year and
            // the expected offset is -04:00. In July the date is 15 January and the offset is
            // -05:00.
            var summer = !TimeZoneInfo.FindSystemTimeZoneById("America/New_York").IsDaylightSavingTime(DateTimeOffset.Now);
            var appointment = new DateTime(DateTime.Now.Year + 1, summer ? 7 : 1, 15);
            // The finally block restores TZ even if a press fails, so later tests in the
            // collection do not run on New York time.
            try
            {
                Zone("America/New_York");
                phone.In<AppointmentComponentsContainer>(v =>
                {
                    v.OfType<DatePicker>().Single().Date = appointment;
                    v.OfType<TimePicker>().Single().Time = new TimeSpan(14, 30, 0);
                });
                // Pressing Call must write "dial 5550100187" to the output, which is checked after
                // the signature.
                phone.Press<AppointmentComponentsContainer>("Call", 0);
                phone.Press<AppointmentComponentsContainer>("SAVE");
            }
            finally
            {
                Zone(zone);
            }
            phone.Press<AcknowledgementComponentsContainer>("Acknowledge");
            phone.In<CheckListComponentsContainer>(v => v.OfType<Switch>().First(s => ((ChecklistComponentItem)s.BindingContext).Title == "One").IsToggled = true);
            phone.Press<CheckListComponentsContainer>("Save");
            phone.Press<ConfirmationComponentsContainer>("Yes", 2);
            // The camera returns this file, so upload 6 is expected to carry the base64 of its
            // bytes.
            DeviceState.NextPhoto = png;
            phone.Press<ImageCaptureComponentsContainer>("Take Photo");

            phone.Press<BarCodeComponentsContainer>("Scan Barcode", 0);
            phone.Until(() => phone.Page is CustomScanPage);
            var scanner = phone.Find<ZXingScannerView>();
            // The scanner is fed the same PNG and must decode it. Upload 7 then expects the text
            // PALLET-0042 with type CODE_128.
            phone.Run(() => Assert.NotNull(scanner.Scan(png)));
            phone.Answer("OK");

            phone.In<CapacityComponentsContainer>(v => Choose(v, "1/2 Truck"), 1);
            phone.Press<CommodityComponentsContainer>("Edit", 0);
            phone.Until(() => phone.Page is CommodityEditPage);
            // The commodity entry that shows 32 is changed to 40, which upload 9 expects as
            // "Weight":40.
            phone.In<CommodityEditPage>(v => v.OfType<Entry>().Single(e => e.Text == "32").Text = "40");
            phone.Tap("Save");
            phone.Answer("OK");
            phone.In<AccessorialComponentsContainer>(v => Choose(v, "Limited Access"));
            phone.Press<AccessorialComponentsContainer>("Add", 0);
            phone.Press<AccessorialComponentsContainer>("Save");
            phone.In<ShipmentStatusComponentsContainer>(v => Choose(v, "Picked Up"), 1);
            phone.In<TextFieldComponentsContainer>(v => v.OfType<Entry>().Single().Text = "Pat Doe");
            phone.Press<TextFieldComponentsContainer>("Save");

            phone.Press<SignatureCaptureComponentsContainer>("Sign", 0);
            phone.Until(() => phone.Page is SignatureCapturePage);
            var pad = phone.Find<SignaturePadView>();
            // This is one stroke of 30 points, with x running from 10 to 242 in steps of 8 and y
            // following a sine between 30 and 70.
            phone.Run(() => pad.AddStroke(Enumerable.Range(0, 30).Select(i => new Point(10 + i * 8, 50 + 20 * Math.Sin(i / 3.0)))));
            phone.Tap("Save");
            phone.Until(() => phone.Page is ApprovedStopDetailsPage);

            Assert.Contains("dial 5550100187", phone.Output.Skip(shown));
            // Once every required card is done, Complete replaces Skip.
            phone.Until(() => phone.Ui(() => stop.showCompleteButton && !stop.showSkipButton));
            // Keys are offsets from n. There is no key 4, and the wait requires exactly twelve
            // keys, so any update at offset 4 would keep the wait from ending.
            var expected = new Dictionary<int, string>
            {
                [1] = appointment.ToString("yyyy-MM-dd") + (summer ? "T14:30:00-04:00" : "T14:30:00-05:00"), [2] = "\"Result\":true", [3] = "\"Result\":[\"One\"]", [5] = "\"Result\":true",
                [6] = Convert.ToBase64String(File.ReadAllBytes(png)), [7] = "\"Result\":\"PALLET-0042\",\"ResultType\":\"CODE_128\"",
                [8] = "\"Result\":2", [9] = "\"Weight\":40", [10] = "\"Lift Gate\",\"Limited Access\"", [11] = "\"Result\":\"Picked Up\"",
                [12] = "\"Result\":\"Pat Doe\"", [13] = "/9j/"
            };
            Dictionary<int, string> sent = null;
            // Each poll syncs first, then rebuilds the map. When a component was sent more than
            // once, its last request wins. Image uploads are compared by ImageData and all others
            // by ComponentJSON.
            phone.Until(() =>
            {
                phone.Sync();
                lock (phone.Server.State)
                {
                    sent = phone.Server.State.ComponentUpdates.Where(u => u.Id > n && u.Id <= n + 13)
                        .GroupBy(u => u.Id - n).ToDictionary(u => u.Key, u => u.Last().Request.ImageData ?? u.Last().Request.ComponentJSON);
                }
                return sent.Count == expected.Count;
            });
            // Each expected text only has to occur inside the sent payload, not equal it.
            Assert.All(expected, e => Assert.Contains(e.Value, sent[e.Key]));
        }

        [Fact]
        public void CompletingStopsOffersSkipThenCompletesTheStopAndItsLoadOnTheServer()
        {
            var n = phone.SignIn().DriverId - 1;
            phone.TakeFirstOffer();
            var stop = phone.OpenStop("Best Buy", 11);
            (bool, bool, bool) Buttons() => phone.Ui(() => (stop.showSkipButton, stop.showCompleteButton, stop.showUndoButton));

            Assert.Equal((true, false, false), Buttons());
            phone.Tap("Skip with incompleted items");
            // Skipping shows Complete and Undo, and Undo puts back the original state.
            Assert.Equal((false, true, true), Buttons());
            phone.Tap("Undo");
            Assert.Equal((true, false, false), Buttons());
            phone.Tap("Skip with incompleted items");
            phone.Tap("Complete Stop");
            phone.Until(() => phone.Page is ActiveStopsPage);
            phone.Sync();
            // After the first stop, its status update exists but its group is still Accepted,
            // because another stop remains.
            Assert.True(Server(s => s.StopStatusUpdates.Any(u => u.Id == n + 1)));
            Assert.Equal(LoadStopStatus.Accepted, Server(s => s.LoadStopGroups.Single(g => g.LoadStopGroupId == n + 1).LoadStopGroupStatus));

            stop = phone.OpenStop("In N Out Burger", 0);
            // The second stop has no incomplete items, so only Complete is offered.
            Assert.Equal((false, true, false), Buttons());
            phone.Tap("Complete Stop");
            phone.Until(() => phone.Page is ActiveStopsPage);
            phone.Sync();
            Assert.Equal(LoadStopStatus.Completed, Server(s => s.LoadStopGroups.Single(g => g.LoadStopGroupId == n + 1).LoadStopGroupStatus));
            // Within offsets 1 to 4 there must be exactly these two updates, in this order, both
            // Completed.
            Assert.Equal(new[] { (n + 1, LoadStopStatus.Completed), (n + 2, LoadStopStatus.Completed) },
                Server(s => s.StopStatusUpdates.Where(u => u.Id > n && u.Id <= n + 4).Select(u => (u.Id, u.Request.Status)).ToArray()));
            phone.Until(() => phone.Page is ActiveStopsPage && phone.Rows<ActiveStopsViewModel>(l => l.LoadStopGroup).Count == 0);
        }

        [Fact]
        public void CompletedStopListsItsRecordedResults()
        {
            var driver = phone.SignIn();
            // ValidationType 1 is given to the first stop's text field. The entry below is
            // expected to use the numeric keyboard.
            phone.Dispatch(driver, g => g[0].LoadStops.First().LoadStopComponents.Single(c => c.ComponentType == Contracts.Shared.Components.ComponentType.TextField).ComponentJSON = "{\"ValidationType\":1}");
            phone.Sync();
            phone.TakeFirstOffer();
            phone.OpenStop("Best Buy", 11);
            phone.In<TextFieldComponentsContainer>(v =>
            {
                var entry = v.OfType<Entry>().Single();
                Assert.Same(Keyboard.Numeric, entry.Keyboard);
                entry.Text = "42";
            });
            phone.Press<TextFieldComponentsContainer>("Save");
            phone.In<CapacityComponentsContainer>(v => Choose(v, "1/2 Truck"), 1);
            phone.In<ShipmentStatusComponentsContainer>(v => Choose(v, "En Route"), 1);
            phone.Tap("Skip with incompleted items");
            phone.Tap("Complete Stop");
            phone.Until(() => phone.Page is ActiveStopsPage);

            phone.Menu("Completed Stops");
            LoadStopViewModel row = null;
            // SingleOrDefault throws if two completed rows appear, so the poll fails rather than
            // waits in that case.
            phone.Until(() => (row = phone.Rows<CompletedStopsViewModel>(l => l.LoadStopGroup).SingleOrDefault()) != null);
            Assert.Equal("Best Buy", row.DestinationName);
            phone.Row(row);
            phone.Until(() => phone.Page is CompletedStopResultsPage);
            var page = phone.Page;
            // The wait ends once every listed text is among the page's label texts, so the labels
            // may appear in any order and alongside other text.
            phone.Until(() => !new[] { "42", "1/2 Truck", "En Route", "Please unpack the box at the drop." }.Except(phone.Ui(() => Phone.Views(page).OfType<Label>().Select(l => l.Text))).Any());
        }

        private static void Zone(string zone)
        {
            // Passing null, as when TZ was originally unset, removes the variable.
            Environment.SetEnvironmentVariable("TZ", zone);
            // Clearing the cache makes TimeZoneInfo.Local read TZ again on its next use.
            TimeZoneInfo.ClearCachedData();
        }

        private T Server<T>(Func<DriverApi.Stub.DriverApiState, T> read)
        {
            lock (phone.Server.State) return read(phone.Server.State);
        }

        /// <summary>
        /// The driver picks the item in the card's picker.
        /// </summary>
        private static void Choose(List<Element> card, string item)
        {
            var picker = card.OfType<Picker>().Single();
            // IndexOf gives -1 when the item is missing, which leaves the picker with no
            // selection.
            picker.SelectedIndex = picker.Items.IndexOf(item);
        }

        /// <summary>
        /// A PNG of a Code 128 barcode: what the scanner sees, and the photo the camera takes.
        /// </summary>
        private static string BarcodePng(string text)
        {
            // The image is 400 by 120 pixels with a 10-pixel margin. The copy below assumes four
            // bytes per pixel, in the same order as Bgra8888.
            var pixels = new BarcodeWriterPixelData { Format = BarcodeFormat.CODE_128, Options = new EncodingOptions { Width = 400, Height = 120, Margin = 10 } }.Write(text);
            using var bitmap = new SKBitmap(new SKImageInfo(pixels.Width, pixels.Height, SKColorType.Bgra8888));
            Marshal.Copy(pixels.Pixels, 0, bitmap.GetPixels(), pixels.Pixels.Length);
            // Each call gets a new temporary directory, so a repeated barcode text never
            // overwrites an earlier file.
            var path = Path.Combine(Directory.CreateTempSubdirectory("camera-").FullName, text + ".png");
            using var png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            File.WriteAllBytes(path, png.ToArray());
            return path;
        }
    }
}
