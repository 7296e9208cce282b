/*
 * Takes a photo with the device camera through the Xamarin.Essentials MediaPicker, copies it into
 * a fixed folder under the user's documents directory and returns the saved file's full path.
 * TakePhotoAsync passes the capture result to LoadPhotoAsync, which does the copy.
 */
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DriverAssistant.Mobile.Services
{
    public class ImageCaptureService : IImageCapture
    {
        private readonly ISaveFilePath saveFilePath;

        public ImageCaptureService(ISaveFilePath saveFilePath)
        {
            this.saveFilePath = saveFilePath;
        }

        public async Task<string> TakePhotoAsync(StoreCameraMediaOptionsModel options)
        {
            FileResult photo = await MediaPicker.CapturePhotoAsync();
            return await LoadPhotoAsync(photo);
        }

        private async Task<string> LoadPhotoAsync(FileResult photo)
        {
            // canceled
            if (photo == null)
            {
                // An empty string, not null, tells callers that no photo was taken.
                return string.Empty;
            }

            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ValmetorImages");
            // CreateDirectory does nothing if the folder already exists, so it can run on every
            // capture.
            Directory.CreateDirectory(folder);

            // save the file into local storage
            var newFile = Path.Combine(folder, photo.FileName);

            // The photo keeps its own file name inside the ValmetorImages folder.
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.Create(newFile))
            {
                // File.Create truncates any earlier file of the same name, so a repeated file name
                // replaces the older photo.
                await stream.CopyToAsync(newStream);
            }

            return newFile;
        }
    }
}
