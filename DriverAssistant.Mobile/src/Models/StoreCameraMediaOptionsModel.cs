namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// Options passed to IImageCapture.TakePhotoAsync; the capture service reads none of them.
    /// </summary>
    public class StoreCameraMediaOptionsModel
    {
    }
}
