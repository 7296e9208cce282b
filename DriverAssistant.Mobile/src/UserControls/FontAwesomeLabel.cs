using Xamarin.Forms;

namespace DriverAssistant.Mobile.UserControls
{
    /// <summary>
    /// Label drawn in the FontAwesome font, so its text can be one of the glyphs in Icon.
    /// </summary>
    public class FontAwesomeLabel : Label
    {
        public FontAwesomeLabel()
        {
            FontFamily = "FontAwesome";
        }
    }
}
