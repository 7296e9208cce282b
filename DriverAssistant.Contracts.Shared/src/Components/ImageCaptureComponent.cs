/*
 * Image capture result: inherited save path plus a quality setting.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public class ImageCaptureComponent : BaseImageComponent
    {
        public ImageQualityType ImageQualityType { get; set; }
    }
}
