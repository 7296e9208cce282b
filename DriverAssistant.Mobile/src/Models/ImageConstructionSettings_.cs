namespace DriverAssistant.Mobile.Models
{
    using Xamarin.Forms;

    /// <summary>
    /// How a signature is drawn into an image; SignatureService copies these values into the
    /// signature pad's own settings type, whose name this one avoids.
    /// </summary>
    public class ImageConstructionSettings_
    {
        public bool ShouldCrop { get; set; }

        public Color StrokeColor { get; set; }

        public Color BackgroundColor { get; set; }
    }
}
