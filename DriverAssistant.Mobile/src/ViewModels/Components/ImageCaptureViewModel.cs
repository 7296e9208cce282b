/*
 * Lets the driver take a photo for an image component and keeps its file path in local storage.
 * LoadImageCaptureById records the component id and loads the stored path into ImagePathDisplay
 * only for a completed component. TakePhoto asks the camera service for a path. When one comes
 * back, it reads the component again, stores the path and completion time, marks the row Dirty and
 * shows the picture. It then saves and starts a background sync when a row was written. A running
 * flag keeps a second tap from starting another capture meanwhile.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// View model for the photo tile on a stop: takes a picture with the camera, stores its file
    /// path in the component and shows it.
    /// </summary>
    public class ImageCaptureViewModel : BaseComponentViewModel
    {
        private readonly IDriverContext driverContext;
        private readonly IMessageService messageService;
        private readonly IAuthenticatedSyncService authenticateService;
        private readonly IImageCapture imageCapture;
        private int componentId;
        /// <summary>
        /// Cleared only at the very end of TakePhoto, so it also covers the time the
        /// post-completion alert is open.
        /// </summary>
        private bool TakePhotoRunning;
        private ImageSource _ImagePathDisplay;

        public ImageSource ImagePathDisplay
        {
            get => _ImagePathDisplay;
            set { _ImagePathDisplay = value; OnPropertyChanged(nameof(ImagePathDisplay)); }
        }

        public ICommand TakePhotoCommand { get; private set; }

        public ImageCaptureViewModel(IDriverContext driverContext, IMessageService message, IAuthenticatedSyncService authenticate, IImageCapture imageCapture)
        {
            this.driverContext = driverContext;
            this.messageService = message;
            this.authenticateService = authenticate;
            this.imageCapture = imageCapture;
            TakePhotoCommand = new Command(async () => await TakePhoto());
        }

        /// <summary>
        /// The stored path is shown only once the component is completed; before that it holds no
        /// picture of this stop.
        /// </summary>
        public async Task LoadImageCaptureById(int id)
        {
            componentId = id;
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            Title = component.Title;
            Description = component.Description;
            BaseComponentId = component.LoadStopComponentId;
            CompletedDateTime = component.ClientCompletedDateTimeOffset;
            // An incomplete component leaves ImagePathDisplay unchanged, which is null for a new
            // view model.
            if (component.ClientCompletedDateTimeOffset.HasValue)
            {
                ImagePathDisplay = ImageSource.FromFile(component.GetComponent<ImageCaptureComponent>().ImageSavePath);
            }
        }

        /// <summary>
        /// A cancelled camera returns an empty path and nothing is stored.
        /// </summary>
        public async Task TakePhoto()
        {
            if (!TakePhotoRunning)
            {
                TakePhotoRunning = true;
                // The camera call is awaited inside the guard, so taps made during the capture are
                // dropped.
                var path = await imageCapture.TakePhotoAsync(new StoreCameraMediaOptionsModel());
                if (!string.IsNullOrEmpty(path))
                {
                    var component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
                    var image = component.GetComponent<ImageCaptureComponent>();
                    image.ImageSavePath = path;
                    component.SetComponent(image);
                    component.ClientCompletedDateTimeOffset = CompletedDateTime = DateTimeOffset.Now;
                    component.Dirty = true;
                    // The picture is shown from the new path before the write to local storage
                    // finishes.
                    ImagePathDisplay = ImageSource.FromFile(path);
                    if (await driverContext.UpdateAsync(component) != 0)
                    {
                        authenticateService.TryToSyncFireandForget();
                    }
                    if (!string.IsNullOrEmpty(component.PostCompletedMessage))
                    {
                        await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
                    }
                }
                // Reached after both a stored photo and an empty path, so the command works again
                // after either.
                TakePhotoRunning = false;
            }
        }
    }
}
