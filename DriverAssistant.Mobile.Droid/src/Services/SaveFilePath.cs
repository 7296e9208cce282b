using DriverAssistant.Mobile.Interfaces;

namespace DriverAssistant.Mobile.Droid.Services
{
    /// <summary>
    /// Saved files go to the app's private files folder.
    /// </summary>
    public class SaveFilePath : ISaveFilePath
    {
        public string BaseFilePath => Android.App.Application.Context.FilesDir.AbsolutePath;
    }
}
