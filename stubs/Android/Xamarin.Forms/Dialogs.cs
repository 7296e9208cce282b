// Stands in for the alert and action-sheet dialogs of the Xamarin.Forms Android platform: a page
// sends them through MessagingCenter once it is platform-enabled; the phone stand-in and tests
// list them here and answer them.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// An open alert or action sheet: its title, message and buttons in screen order.
    /// </summary>
    public class Dialog
    {
        private readonly Action<string> answer;

        internal Dialog(string title, string message, IEnumerable<string> buttons, Action<string> answer)
        {
            this.Title = title;
            this.Message = message;
            this.Buttons = buttons.Where(b => b != null).ToList();
            this.answer = answer;
        }

        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>
        /// The driver taps the button with this text; the dialog closes and the page's await
        /// resumes on the UI thread.
        /// </summary>
        public void Answer(string button)
        {
            Dialogs.Close(this);
            UiThread.Post(() => answer(button));
        }
    }

    /// <summary>
    /// The dialogs on screen, oldest first.
    /// </summary>
    public static class Dialogs
    {
        private static readonly object sync = new object();
        private static readonly List<Dialog> open = new List<Dialog>();
        private static readonly object subscriber = new object();

        public static IReadOnlyList<Dialog> Open
        {
            get { lock (sync) return open.ToList(); }
        }

        internal static void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, alert) =>
                Add(new Dialog(alert.Title, alert.Message, new[] { alert.Accept, alert.Cancel },
                    button => alert.SetResult(alert.Accept != null && button == alert.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, sheet) =>
                Add(new Dialog(sheet.Title, null, new[] { sheet.Destruction }.Concat(sheet.Buttons).Concat(new[] { sheet.Cancel }),
                    button => sheet.SetResult(button))));
        }

        internal static void Close(Dialog dialog)
        {
            lock (sync) open.Remove(dialog);
        }

        private static void Add(Dialog dialog)
        {
            lock (sync) open.Add(dialog);
        }
    }
}
