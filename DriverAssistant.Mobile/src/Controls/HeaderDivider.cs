using Xamarin.Forms;

namespace DriverAssistant.Mobile.Controls
{
    /// <summary>
    /// Thin grey line that separates a heading from the content below it.
    /// </summary>
    public class HeaderDivider : ContentView
    {
        public HeaderDivider()
        {
            Content = new BoxView { HeightRequest = 1, Color = Color.LightGray };
        }
    }
}
