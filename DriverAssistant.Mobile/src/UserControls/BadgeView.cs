/*
 * Shows a short text centred in a rounded frame whose background and text colours are bindable.
 * Each bindable property's change callback copies the new value onto the inner label or the frame,
 * so the label is only ever touched through those callbacks.
 */
using Xamarin.Forms;

namespace DriverAssistant.Mobile.UserControls
{
    /// <summary>
    /// Small coloured frame holding a short text, such as a count next to a menu entry.
    /// </summary>
    public class BadgeView : Frame
    {
        /// <summary>
        /// Callbacks fire only when a value changes, so the defaults are never pushed, and the
        /// label keeps its own look until something is set.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), null,
            propertyChanged: (b, o, n) => ((BadgeView)b).label.Text = (string)n);

        public static readonly BindableProperty BadgeColorProperty = BindableProperty.Create(nameof(BadgeColor), typeof(Color), typeof(BadgeView), Color.Default,
            propertyChanged: (b, o, n) => ((BadgeView)b).BackgroundColor = (Color)n);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(BadgeView), Color.Default,
            propertyChanged: (b, o, n) => ((BadgeView)b).label.TextColor = (Color)n);

        private readonly Label label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public BadgeView()
        {
            // Six units left and right and two top and bottom; with the corner radius this gives a
            // pill shape around short text.
            Padding = new Thickness(6, 2);
            CornerRadius = 10;
            HasShadow = false;
            HorizontalOptions = LayoutOptions.Center;
            Content = label;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color BadgeColor
        {
            get { return (Color)GetValue(BadgeColorProperty); }
            set { SetValue(BadgeColorProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }
    }
}
