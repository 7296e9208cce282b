namespace DriverAssistant.Contracts.Shared.Components
{
    /// <summary>
    /// This is a general base class for converting byte info from a update, into
    /// something used internally
    /// </summary>
    public class BaseImageComponent : BaseComponent
    {
        /// <summary>
        /// Path where the received image bytes were stored, used by image-based components.
        /// </summary>
        public string ImageSavePath { get; set; }
    }
}
