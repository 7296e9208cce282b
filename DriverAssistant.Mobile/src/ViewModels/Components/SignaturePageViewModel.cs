/*
 * Drives the screen where the driver draws a signature or initials. LoadSignaturePageById stores
 * the component id and picks the caption from the component's signature type. SaveSignature turns
 * a non-blank drawing into JPEG bytes through the signature service and raises ResultObtained.
 * SaveImage then writes the bytes to a per-component file under the app's base path and marks the
 * component completed with that path. It saves the component and starts a background sync when a
 * row changed.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Windows.Input;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.LocalDB;
using System.Threading.Tasks;
using System.IO;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.EnumTypes;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    public class SignaturePageViewModel : BaseComponentViewModel
    {
        private INavigateService navigateService { get; set; }

        private IDriverContext driverContext { get; set; }

        private IMessageService message { get; set; }

        public object SignatureObject { get; set; }

        private string ImagePath { get; set; }

        /// <summary>
        /// Fixed at construction as the base file path plus a "Library1" subfolder; every signature
        /// file is written here.
        /// </summary>
        private readonly string signatureFolderPath;

        public ICommand SaveSignatureButton { get; private set; }

        public ICommand CancelSignature { get; private set; }

        /// <summary>
        /// Set by LoadSignaturePageById and reused by SaveImage for both the file name and the
        /// record lookup, so loading must come first.
        /// </summary>
        private int componentId;

        public string CaptionText { get; set; }

        private ISignatureService signature { get; set; }

        private IAuthenticatedSyncService authenticateService;

        public event EventHandler ResultObtained;



        public byte[] SignatureBytes
        {
            get; set;
        }


        public ImageSource ImagePathDisplay { get; set; }



        public SignaturePageViewModel(INavigateService navigateService, IDriverContext driverContext, ISaveFilePath saveFilePath 
            , IMessageService message, IAuthenticatedSyncService authenticate, ISignatureService signature)
        {

            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.message = message;
            SaveSignatureButton = new Xamarin.Forms.Command(async () => await SaveSignature());
            CancelSignature = new Xamarin.Forms.Command(async () => await CancelFunction());
            signatureFolderPath = Path.Combine(saveFilePath.BaseFilePath, "Library1");
            authenticateService = authenticate;
            this.signature = signature;
        }

        public async Task CancelFunction()
        {
            await navigateService.PopAsync();
        }


        public async Task LoadSignaturePageById(int componentId)
        {
            this.componentId = componentId;
            BaseLoadStopComponent loadComponent = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            SignatureCaptureComponent signatureCaptureComponent = loadComponent.GetComponent<SignatureCaptureComponent>();
            Title = loadComponent.Title;
            BaseComponentId = loadComponent.LoadStopComponentId;
            // Any type other than Initial gets the full signature caption.
            if (signatureCaptureComponent.SignatureType.Equals(SignatureType.Initial))
            {
                CaptionText = "Please Sign Initials Here.";
            }
            else
            {
                CaptionText = "Please Sign Signature Here.";
            }
            // CaptionText has no notifying setter, so the view is told about the change here.
            OnPropertyChanged("CaptionText");
        }



        public async Task SaveSignature()
        {

            // A blank pad does nothing: there is no alert, no save, and the page stays open.
            if ((!signature.IsBlank))
            {
                // Before encoding, the image is cropped to the strokes and drawn black on a white
                // background.
                var sigImage = await signature.GetImageStreamAsync(SignatureImageFormat.Jpeg, new ImageConstructionSettings_() { ShouldCrop = true, StrokeColor = Color.Black, BackgroundColor = Color.White});
                using (sigImage)
                using (MemoryStream memory = new MemoryStream())
                {
                    sigImage.CopyTo(memory);
                    SignatureBytes = memory.ToArray();
                    // Listeners are raised with null event args as soon as the bytes exist, before
                    // the file is written.
                    ResultObtained?.Invoke(this, null);
                }

                await SaveImage(SignatureBytes);
                await navigateService.PopAsync();
            }

        }

        public async Task SaveImage(byte[] imageBytes)
        {
            // For example, componentId 42 gives sig42.jpg in the signature folder; saving again
            // for the same component overwrites that file.
            string fullpathtofile = Path.Combine(signatureFolderPath, string.Format("sig{0}.jpg", componentId));
            // If the write fails the driver is told and the method returns without touching the
            // record, so the component stays not completed.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullpathtofile));
                // The blocking write runs on a separate task, so disk I/O does not hold the
                // calling thread.
                await Task.Factory.StartNew(() => File.WriteAllBytes(fullpathtofile, imageBytes));
            }
            catch (Exception)
            {
                await message.DisplayAlert("Error", "The signature could not be saved. Please sign again.", "OK");
                return;
            }
            BaseLoadStopComponent loadComponent = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            SignatureCaptureComponent signatureCaptureComponent = loadComponent.GetComponent<SignatureCaptureComponent>();
            signatureCaptureComponent.ImageSavePath = fullpathtofile;
            // The saved path, completion time and dirty flag are written into the loaded record.
            // SetComponent then puts the changed sub-component back before UpdateAsync stores it.
            loadComponent.ClientCompletedDateTimeOffset = DateTimeOffset.Now;
            loadComponent.Dirty = true;
            loadComponent.SetComponent<SignatureCaptureComponent>(signatureCaptureComponent);
            if (await driverContext.UpdateAsync(loadComponent) > 0)
            {
                authenticateService.TryToSyncFireandForget();
            }
        }
    }
}
