// Stands in for the phone a driver holds (Android device + Xamarin.Forms renderer): boots the app's
// own launcher activity as Android does, keeps the one UI thread for all page work, prints the
// screen as text after every command and reads the driver's commands, one a line, from stdin
// (so a file or pipe replays a whole run; a line starting with # is a comment). The app's files
// folder is $HOME/Documents, so a fresh HOME is a freshly installed app.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using DriverAssistant.Contracts.Shared;
using Firebase.Messaging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DriverAssistant.Phone
{
    /// <summary>
    /// The phone: the commands a driver (or a replayed file) gives it, and what it shows back.
    /// </summary>
    public static class Phone
    {
        private const string Help = "commands: tap <n|text>, type <n> <text>, pick <n> <item>, toggle <n>, back, menu, sms <text>, " +
            "notify <RemoteNotificationType number>, job, location <lat> <lon>, photo <image file>, scan <image file>, sign, network on|off, quit";

        private static Screen screen;

        public static void Main()
        {
            DiagnosticListener.AllListeners.Subscribe(new Network());
            // The app installed on the phone: its code is loaded, as Android loads it from the APK.
            RuntimeHelpers.RunClassConstructor(typeof(Mobile.Droid.MainActivity).TypeHandle);
            Permissions(load: true);
            var context = Android.App.Application.Context;
            context.StartActivity(context.PackageManager.GetLaunchIntentForPackage(context.PackageName));
            Show();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                if (line.StartsWith("#")) continue;
                var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                var rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
                if (parts[0] == "quit") break;
                try
                {
                    Run(parts[0], rest);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Show();
                Permissions(load: false);
            }
        }

        private static void Run(string command, string rest)
        {
            var context = Android.App.Application.Context;
            switch (command)
            {
                case "tap":
                    var target = Find(rest);
                    if (target.Tap == null) throw new InvalidOperationException($"a tap on {target.Text} does nothing (type, pick or toggle it)");
                    UiThread.Invoke(target.Tap);
                    break;
                case "type":
                    var (entry, text) = Arguments<Entry>(rest);
                    UiThread.Invoke(() => entry.Text = text);
                    break;
                case "pick":
                    var (picker, item) = Arguments<Picker>(rest);
                    var index = picker.Items.IndexOf(item);
                    if (index < 0) index = picker.Items.ToList().FindIndex(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) throw new ArgumentException($"no choice \"{item}\"");
                    UiThread.Invoke(() => picker.SelectedIndex = index);
                    break;
                case "toggle":
                    var (toggle, _) = Arguments<Xamarin.Forms.Switch>(rest);
                    UiThread.Invoke(() => toggle.IsToggled = !toggle.IsToggled);
                    break;
                case "back":
                    // The hardware back button: the top page handles it (a navigation page pops, a
                    // modal page closes, an open menu shuts); if none does, Android leaves the app.
                    UiThread.Invoke(() =>
                    {
                        var modal = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack;
                        var top = modal.Count > 0 ? modal[modal.Count - 1] : Xamarin.Forms.Application.Current.MainPage;
                        if (!top.SendBackButtonPressed()) Console.WriteLine("(nothing to go back to: Android would leave the app here)");
                    });
                    break;
                case "menu":
                    UiThread.Invoke(() =>
                    {
                        if (!(Xamarin.Forms.Application.Current.MainPage is FlyoutPage flyout)) throw new InvalidOperationException("this screen has no menu");
                        flyout.IsPresented = !flyout.IsPresented;
                    });
                    break;
                case "sms":
                    if (!SmsRetriever.ReceiveSms(rest)) Console.WriteLine("(SMS received; no app was waiting for it)");
                    break;
                case "notify":
                    var type = int.Parse(rest, CultureInfo.InvariantCulture);
                    var data = new Dictionary<string, string> { [Mobile.Droid.MainActivity.NotificationTypeExtra] = type.ToString(CultureInfo.InvariantCulture) };
                    FirebaseMessagingService.ReceiveMessage(new RemoteMessage(data, "Driver Assistant", ((RemoteNotificationType)type).ToString()));
                    var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                    if (!manager.Tap(type)) throw new InvalidOperationException($"no notification {type} in the shade");
                    break;
                case "job":
                    JobScheduler.RunPendingJobs().GetAwaiter().GetResult();
                    break;
                case "location":
                    var degrees = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(d => double.Parse(d, CultureInfo.InvariantCulture)).ToArray();
                    DeviceState.Location = new Location(degrees[0], degrees[1]);
                    break;
                case "photo":
                    DeviceState.NextPhoto = File.Exists(rest) ? Path.GetFullPath(rest) : throw new FileNotFoundException("no image file " + rest);
                    break;
                case "scan":
                    var scanner = screen.Scanner ?? throw new InvalidOperationException("no barcode camera on screen");
                    var file = File.Exists(rest) ? Path.GetFullPath(rest) : throw new FileNotFoundException("no image file " + rest);
                    if (UiThread.Invoke(() => scanner.Scan(file)) == null) Console.WriteLine("(the camera sees no barcode)");
                    break;
                case "sign":
                    var pad = screen.Pad ?? throw new InvalidOperationException("no signature pad on screen");
                    UiThread.Invoke(() => pad.AddStroke(Enumerable.Range(0, 40).Select(i => new Point(10 + i * 7, 60 + 30 * Math.Sin(i / 3.0)))));
                    break;
                case "network":
                    DeviceState.NetworkOn = rest == "on" ? true : rest == "off" ? false : throw new ArgumentException("network on|off");
                    break;
                default:
                    throw new ArgumentException(Help);
            }
        }

        /// <summary>
        /// Waits until the UI thread and the network have been quiet for a while and no spinner
        /// turns (what the command started has run its course), then draws and prints the screen.
        /// </summary>
        private static void Show()
        {
            var quiet = TimeSpan.FromMilliseconds(400);
            var deadline = DateTime.UtcNow + TimeSpan.FromSeconds(60);
            while (true)
            {
                var calm = 0;
                while (calm < 2 && DateTime.UtcNow < deadline)
                {
                    var idle = UiThread.WaitIdle(quiet, deadline - DateTime.UtcNow);
                    calm = idle && Network.InFlight == 0 && ThreadPool.PendingWorkItemCount == 0 ? calm + 1 : 0;
                    if (calm == 1 || !idle) Thread.Sleep(quiet);
                }
                screen = UiThread.Invoke(Screen.Draw);
                // A spinner on screen: the work it shows is not done yet.
                if (!screen.Busy || DateTime.UtcNow >= deadline) break;
                Thread.Sleep(quiet);
            }
            Console.Write(screen.Text);
            Console.WriteLine();
        }

        /// <summary>
        /// The phone remembers the permissions it granted the app from one run to the next.
        /// </summary>
        private static void Permissions(bool load)
        {
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".phone-permissions");
            lock (DeviceState.GrantedPermissions)
            {
                if (!load)
                {
                    File.WriteAllLines(file, DeviceState.GrantedPermissions.Select(p => p.FullName));
                }
                else if (File.Exists(file))
                {
                    DeviceState.GrantedPermissions.UnionWith(File.ReadAllLines(file).Select(typeof(DeviceState).Assembly.GetType));
                }
            }
        }

        private static Target Find(string key)
        {
            if (int.TryParse(key, out var number))
            {
                return number >= 1 && number <= screen.Targets.Count ? screen.Targets[number - 1] : throw new ArgumentException($"no {number} on screen");
            }
            return screen.Targets.FirstOrDefault(t => string.Equals(t.Text.Trim('[', ']'), key, StringComparison.OrdinalIgnoreCase))
                ?? screen.Targets.FirstOrDefault(t => t.Text.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? throw new ArgumentException($"nothing called \"{key}\" on screen");
        }

        private static (T, string) Arguments<T>(string rest) where T : class
        {
            var parts = rest.Split(' ', 2);
            var target = Find(parts[0]);
            return (target.Element as T ?? throw new ArgumentException($"{parts[0]} is not a {typeof(T).Name.ToLowerInvariant()}"), parts.Length > 1 ? parts[1] : string.Empty);
        }

        /// <summary>
        /// Counts the app's HTTP requests under way (from HttpClient's diagnostic events).
        /// </summary>
        private class Network : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            private static int inFlight;

            public static int InFlight => Volatile.Read(ref inFlight);

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref inFlight);
                if (value.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref inFlight);
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}
