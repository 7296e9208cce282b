/*
 * Signature pad contract: IsBlank tells whether the pad holds nothing, and GetImageStreamAsync
 * renders the signature to a stream in the chosen format with the given settings.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.IO;
    using System.Threading.Tasks;
    using DriverAssistant.Mobile.EnumTypes;
    using DriverAssistant.Mobile.Models;

    public interface ISignatureService
    {
        Task<Stream> GetImageStreamAsync(SignatureImageFormat format, ImageConstructionSettings_ settings);

        bool IsBlank { get; }
    }
}
