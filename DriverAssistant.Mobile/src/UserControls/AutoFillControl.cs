using Xamarin.Forms;

namespace DriverAssistant.Mobile.UserControls
{
    /// <summary>
    /// Entry for the SMS code; the code read from the SMS reaches it through its bound Text.
    /// </summary>
    public class AutoFillControl : Entry
    {
    }
}
