/*
 * XAML markup extension that turns a bare image name into a platform-specific image file name.
 * Android gets the name unchanged and iOS gets a .png suffix.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriverAssistant.Mobile.MarkupExtensions
{


    /// <summary>
    /// Lets XAML supply the image name as the extension's content without writing SourceImage=.
    /// </summary>
    [ContentProperty(nameof(SourceImage))]
    public class PlatformImageExtension : IMarkupExtension<string>
    {
        public string SourceImage { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            if (SourceImage == null)
            {
                return null;
            }

            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return $"{SourceImage}";
                case Device.iOS:
                    // For example, "logo" becomes "logo.png".
                    return $"{SourceImage}.png";
                default:
                    // Any platform other than Android or iOS throws instead of returning a name.
                    throw new ArgumentOutOfRangeException();
            }
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
