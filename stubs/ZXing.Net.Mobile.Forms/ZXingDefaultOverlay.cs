// Stand-in for ZXing.Net.Mobile.Forms.ZXingDefaultOverlay (package ZXing.Net.Mobile.Forms, not
// served): the layer over the camera showing a top and a bottom text.
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// The scanner's overlay: TopText above the camera picture, BottomText below it.
    /// </summary>
    public class ZXingDefaultOverlay : Grid
    {
        public static readonly BindableProperty TopTextProperty = BindableProperty.Create(nameof(TopText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty,
            propertyChanged: (overlay, oldValue, newValue) => ((ZXingDefaultOverlay)overlay).top.Text = (string)newValue);
        public static readonly BindableProperty BottomTextProperty = BindableProperty.Create(nameof(BottomText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty,
            propertyChanged: (overlay, oldValue, newValue) => ((ZXingDefaultOverlay)overlay).bottom.Text = (string)newValue);
        /// <summary>
        /// ShowFlashButton is only stored. No flash button is ever added to the grid, whereas the
        /// package's overlay shows one when it is true.
        /// </summary>
        public static readonly BindableProperty ShowFlashButtonProperty = BindableProperty.Create(nameof(ShowFlashButton), typeof(bool), typeof(ZXingDefaultOverlay), false);

        private readonly Label top = new Label { HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label bottom = new Label { HorizontalTextAlignment = TextAlignment.Center };

        public ZXingDefaultOverlay()
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Children.Add(top, 0, 0);
            Children.Add(bottom, 0, 2);
        }

        public string TopText { get => (string)GetValue(TopTextProperty); set => SetValue(TopTextProperty, value); }

        public string BottomText { get => (string)GetValue(BottomTextProperty); set => SetValue(BottomTextProperty, value); }

        public bool ShowFlashButton { get => (bool)GetValue(ShowFlashButtonProperty); set => SetValue(ShowFlashButtonProperty, value); }
    }
}
