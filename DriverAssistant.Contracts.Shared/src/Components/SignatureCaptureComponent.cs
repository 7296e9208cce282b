/*
 * Signature capture result: the inherited image save path plus a SignatureType.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class SignatureCaptureComponent : BaseImageComponent
    {
        [Required]
        public SignatureType SignatureType { get; set; }
    }
}
