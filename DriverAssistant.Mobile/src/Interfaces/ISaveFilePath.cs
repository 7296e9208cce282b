/*
 * Exposes the base file path used for saving files.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    public interface ISaveFilePath
    {
        string BaseFilePath { get; }
    }
}
