// Stands in for the Xamarin.Forms Android renderer's drawing: instead of native views, the screen
// on show (top modal page, else the main page: flyout or detail, a navigation page's current page)
// is written as text, and every element a finger can act on gets a number.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;

namespace DriverAssistant.Phone
{
    /// <summary>
    /// Something on screen a finger can act on, under its number.
    /// </summary>
    public class Target
    {
        public Target(string text, object element, Action tap)
        {
            this.Text = text;
            this.Element = element;
            this.Tap = tap;
        }

        public string Text { get; }

        /// <summary>The entry, picker or switch (for type, pick and toggle); else the tapped element.</summary>
        public object Element { get; }

        /// <summary>What a tap does; null when a tap does nothing.</summary>
        public Action Tap { get; }
    }

    /// <summary>
    /// One drawing of the screen: its text, its numbered targets and the camera and signature pad
    /// views on it. Built on the UI thread.
    /// </summary>
    public class Screen
    {
        /// <summary>FontAwesome glyphs are drawn with the name the app gives them.</summary>
        private static readonly Dictionary<string, string> glyphs = typeof(DriverAssistant.Mobile.UserControls.Icon)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .GroupBy(f => (string)f.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Name);

        private readonly StringBuilder text = new StringBuilder();
        private bool numbering = true;

        public List<Target> Targets { get; } = new List<Target>();

        public ZXingScannerView Scanner { get; private set; }

        public SignaturePadView Pad { get; private set; }

        public string Text => text.ToString();

        /// <summary>True while a spinner turns on screen.</summary>
        public bool Busy { get; private set; }

        public static Screen Draw()
        {
            var screen = new Screen();
            var application = Application.Current;
            var modal = application?.MainPage?.Navigation.ModalStack;
            var dialog = Dialogs.Open.LastOrDefault();
            screen.numbering = dialog == null;
            if (application?.MainPage == null)
            {
                screen.Line(0, "(nothing on screen)");
            }
            else
            {
                screen.DrawPage(modal.Count > 0 ? modal[modal.Count - 1] : application.MainPage, new List<ToolbarItem>(), new List<string>());
            }
            if (dialog != null)
            {
                screen.numbering = true;
                screen.Line(0, $"+-- dialog: {dialog.Title}");
                if (!string.IsNullOrEmpty(dialog.Message)) screen.Line(0, "|   " + dialog.Message);
                foreach (var button in dialog.Buttons)
                {
                    screen.Line(0, "|   " + screen.Number($"[{button}]", dialog, () => dialog.Answer(button)));
                }
            }
            return screen;
        }

        private void DrawPage(Page page, List<ToolbarItem> toolbar, List<string> bar)
        {
            toolbar.AddRange(page.ToolbarItems);
            switch (page)
            {
                case FlyoutPage flyout:
                    bar.Add(flyout.IsPresented ? "menu open" : "menu: `menu`");
                    DrawPage(flyout.IsPresented ? flyout.Flyout : flyout.Detail, toolbar, bar);
                    return;
                case NavigationPage navigation:
                    if (navigation.StackDepth > 1) bar.Add("back: `back`");
                    DrawPage(navigation.CurrentPage, toolbar, bar);
                    return;
            }

            // Only flyout and navigation pages are unwrapped here. Any other container page, such
            // as a TabbedPage, is written with just its title and toolbar, while the Android
            // renderer would also draw its tabs and the current child page.
            Line(0, $"=== {page.Title} ===" + (bar.Count > 0 ? "   (" + string.Join(", ", bar) + ")" : string.Empty));
            foreach (var item in toolbar.Where(t => t.IsEnabled))
            {
                var name = (item.IconImageSource as FileImageSource)?.File ?? item.Text;
                Line(0, "toolbar " + Number($"[{name}]", item, () => ((IMenuItemController)item).Activate()));
            }
            if (page is ContentPage content)
            {
                Walk(content.Content, 0);
            }
        }

        private void Walk(Element element, int depth)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible) return;
            switch (element)
            {
                case ListView list:
                    DrawList(list, depth);
                    return;
                case Entry entry:
                    var secret = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    Line(depth, Number($"[entry \"{entry.Placeholder}\"{Disabled(entry)}] \"{secret}\"", entry));
                    break;
                case Picker picker:
                    Line(depth, Number($"[picker \"{picker.Title}\"{Disabled(picker)}] \"{(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : string.Empty)}\"", picker)
                        + "  choices: " + string.Join(" | ", picker.Items.Count <= 12 ? picker.Items : picker.Items.Take(5).Append("...").Concat(picker.Items.Skip(picker.Items.Count - 3))));
                    break;
                case Switch toggle:
                    Line(depth, Number($"[switch{Disabled(toggle)}] {(toggle.IsToggled ? "on" : "off")}", toggle));
                    break;
                // A date or time picker is written but gets no number, so it can't be acted on
                // here. On Android, tapping one opens the platform's picker dialog.
                case DatePicker date:
                    Line(depth, $"[date{Disabled(date)}] {date.Date:ddd, MMM d yyyy}");
                    break;
                case TimePicker time:
                    Line(depth, $"[time{Disabled(time)}] {time.Time:hh\\:mm}");
                    break;
                case Button button:
                    Line(depth, button.IsEnabled
                        ? Number($"[{button.Text}]", button, () => ((IButtonController)button).SendClicked())
                        : $"[{button.Text}] (disabled)");
                    break;
                case Xamarin.Forms.ImageButton imageButton:
                    var source = $"[image button {(imageButton.Source as FileImageSource)?.File}]";
                    Line(depth, imageButton.IsEnabled ? Number(source, imageButton, () => ((IButtonController)imageButton).SendClicked()) : source + " (disabled)");
                    break;
                case Label label:
                    DrawLabel(label, depth);
                    break;
                case Image image:
                    Line(depth, $"[image {(image.Source as FileImageSource)?.File}]".Replace(" ]", "]"));
                    break;
                case ActivityIndicator busy:
                    if (busy.IsRunning) Line(depth, "[busy...]");
                    Busy |= busy.IsRunning;
                    break;
                case SignaturePadView pad:
                    Pad = pad;
                    Line(depth, $"[signature pad \"{pad.CaptionText}\": {pad.Strokes.Count()} stroke(s); `sign`]");
                    break;
                case ZXingScannerView scanner:
                    Scanner = scanner;
                    Line(depth, $"[barcode camera{(scanner.IsScanning && scanner.IsAnalyzing ? ", looking; `scan <image>`" : ", off")}]");
                    break;
                case Map map:
                    Line(depth, $"[map: {string.Join("; ", map.Pins.Select(p => $"{p.Label} ({p.Position.Latitude:0.####}, {p.Position.Longitude:0.####})"))}]");
                    break;
            }

            if (element is View view)
            {
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                {
                    Line(depth, Number($"[tap: {FirstText(view)}]", tap, () => tap.SendTapped(view)));
                }
            }
            if (element is ViewCell cell)
            {
                Walk(cell.View, depth);
                return;
            }
            if (element is TextCell textCell)
            {
                Line(depth, textCell.Text);
                if (!string.IsNullOrEmpty(textCell.Detail)) Line(depth, textCell.Detail);
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
            {
                Walk(child, depth);
            }
        }

        /// <summary>
        /// The rows are made as the renderer makes them: each row's cell comes from the item template
        /// with the item as its binding context, group headers from the group header template.
        /// </summary>
        private void DrawList(ListView list, int depth)
        {
            Walk(list.HeaderElement, depth);
            if (list.IsRefreshing) Line(depth, "[refreshing...]");
            Busy |= list.IsRefreshing;
            ITemplatedItemsList<Cell> rows = list.TemplatedItems;
            var groups = list.IsGroupingEnabled ? Enumerable.Range(0, rows.Count).Select(g => rows.GetGroup(g)).ToList() : new List<ITemplatedItemsList<Cell>> { rows };
            if (groups.Sum(g => g.Count) == 0) Line(depth, "(empty list)");
            for (var g = 0; g < groups.Count; g++)
            {
                if (list.IsGroupingEnabled)
                {
                    Line(depth, "-- group --");
                    Walk(groups[g].HeaderContent, depth + 1);
                }
                for (var i = 0; i < groups[g].Count; i++)
                {
                    var row = groups[g][i];
                    int group = g, index = i;
                    // Every row of every group is written, however long the list. The Android
                    // renderer makes cells only for the rows that fit on the screen.
                    Line(depth + 1, Number("row", row, () => list.NotifyRowTapped(group, index, row), "row " + string.Join(" ", Texts(row))));
                    Walk(row, depth + 2);
                }
            }
            Walk(list.FooterElement, depth);
        }

        private void DrawLabel(Label label, int depth)
        {
            if (label.FormattedText == null)
            {
                if (!string.IsNullOrWhiteSpace(label.Text)) Line(depth, Glyphs(label.Text));
                return;
            }
            Line(depth, Glyphs(string.Concat(label.FormattedText.Spans.Select(s => s.Text))));
            foreach (var span in label.FormattedText.Spans)
            {
                foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>())
                {
                    Line(depth, Number($"[link: {span.Text}]", tap, () => tap.SendTapped(label)));
                }
            }
        }

        private static string FirstText(Element element)
        {
            if (element is Label label) return Glyphs(label.Text ?? string.Concat(label.FormattedText?.Spans.Select(s => s.Text) ?? Enumerable.Empty<string>()));
            return ((IElementController)element).LogicalChildren.Select(FirstText).FirstOrDefault(t => !string.IsNullOrWhiteSpace(t)) ?? string.Empty;
        }

        private static IEnumerable<string> Texts(Element element)
        {
            var own = element is Label label ? FirstText(label) : (element as Button)?.Text;
            var texts = ((IElementController)element).LogicalChildren.SelectMany(Texts);
            return string.IsNullOrWhiteSpace(own) ? texts : new[] { own }.Concat(texts);
        }

        private static string Glyphs(string value)
        {
            return value == null ? null : string.Concat(value.Select(c => c >= '\ue000' && c <= '\uf8ff' ? $"<{(glyphs.TryGetValue(c.ToString(), out var name) ? name : "icon")}>" : c.ToString()));
        }

        /// <summary>An entry, picker or switch takes a number only while it is enabled.</summary>
        private string Number(string label, VisualElement element)
        {
            return element.IsEnabled ? Number(label, element, null) : label;
        }

        private static string Disabled(VisualElement element)
        {
            return element.IsEnabled ? string.Empty : ", disabled";
        }

        /// <summary>Gives the element the next number; match is what `tap <text>` finds it by.</summary>
        private string Number(string label, object element, Action tap, string match = null)
        {
            if (!numbering) return label;
            Targets.Add(new Target(match ?? label, element, tap));
            return $"{Targets.Count}) {label}";
        }

        private void Line(int depth, string line)
        {
            text.Append(' ', 2 * depth).AppendLine(line);
        }
    }
}
