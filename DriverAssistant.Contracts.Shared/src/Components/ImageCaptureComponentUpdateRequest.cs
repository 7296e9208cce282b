/*
 * Update payload adding the captured image data and its file name to the base completion fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class ImageCaptureComponentUpdateRequest : BaseComponentUpdateRequest
    {
        [Required]
        public string ImageData { get; set; }

        [Required]
        public string FileName { get; set; }
    }
}
