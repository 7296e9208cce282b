using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.UserControls
{
    /// <summary>
    /// Formats an entry's text with Mask while it is typed: each X takes the next digit typed, and
    /// the other characters of the mask are inserted between them, e.g. "(XXX) XXX-XXXX".
    /// </summary>
    public class MaskedBehavior : Behavior<Entry>
    {
        public string Mask { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            var masked = ApplyMask(e.NewTextValue);
            // Setting the text raises TextChanged again, with text that already fits the mask.
            if (entry.Text != masked) entry.Text = masked;
        }

        /// <summary>
        /// Stops at the first mask character after the last digit, so deleting a digit also removes
        /// the separator before it; digits beyond the mask are dropped.
        /// </summary>
        private string ApplyMask(string text)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(Mask)) return text;
            var digits = new Queue<char>(text.Where(char.IsDigit));
            var result = new StringBuilder();
            foreach (var m in Mask)
            {
                if (digits.Count == 0) break;
                result.Append(m == 'X' ? digits.Dequeue() : m);
            }
            return result.ToString();
        }
    }
}
