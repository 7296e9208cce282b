using Xamarin.Forms;

namespace DriverAssistant.Mobile.Controls
{
    /// <summary>
    /// Thin grey line that closes a block of content.
    /// </summary>
    public class FooterDivider : ContentView
    {
        public FooterDivider()
        {
            Content = new BoxView { HeightRequest = 1, Color = Color.LightGray };
        }
    }
}
