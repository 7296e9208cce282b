/*
 * Wraps one signature pad view, exposing its blank state and exporting the signature as an image
 * stream using the app's own format and settings types.
 */
using SignaturePad.Forms;
using System.IO;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.EnumTypes;

namespace DriverAssistant.Mobile.Services
{
    public class SignatureService : ISignatureService
    {
        private SignaturePadView sigPadView;

        public SignatureService(SignaturePadView sigPadView)
        {
            this.sigPadView = sigPadView;
        }

        public bool IsBlank => this.sigPadView.IsBlank;

        public Task<Stream> GetImageStreamAsync(EnumTypes.SignatureImageFormat format, ImageConstructionSettings_ settings)
        {
            // Only cropping and the two colors are carried over; other library settings keep their
            // defaults.
            var imageSettings = new ImageConstructionSettings
            {
                ShouldCrop = settings.ShouldCrop,
                StrokeColor = settings.StrokeColor,
                BackgroundColor = settings.BackgroundColor
            };
            // The enum cast maps by underlying numeric value, not by name.
            return this.sigPadView.GetImageStreamAsync((SignaturePad.Forms.SignatureImageFormat)format, imageSettings);
        }
    }
}
