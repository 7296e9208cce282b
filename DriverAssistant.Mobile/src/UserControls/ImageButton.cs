namespace DriverAssistant.Mobile.UserControls
{
    /// <summary>
    /// Image that runs its bound Command when tapped (Source and Command come from Xamarin.Forms'
    /// own ImageButton).
    /// </summary>
    public class ImageButton : Xamarin.Forms.ImageButton
    {
    }
}
