// Stand-in for Xamarin.Essentials.MediaPicker and FileResult (not usable here): the camera
// "captures" the image file named in DeviceState.NextPhoto.
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A file the device handed to the app.
    /// </summary>
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            this.FullPath = fullPath;
            this.FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    /// <summary>
    /// The camera: each capture takes DeviceState.NextPhoto once; with none the user cancels (null).
    /// </summary>
    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync()
        {
            string photo = DeviceState.NextPhoto;
            DeviceState.NextPhoto = null;
            return Task.FromResult(photo == null ? null : new FileResult(Path.GetFullPath(photo)));
        }
    }
}
