/*
 * Backs the signature step on a load stop screen. LoadSignatureIdAsync reads the component by id,
 * fills the base title, description and completion time, and sets isEnabled. Once the step has a
 * completion time, it also shows the saved signature image. NavigatePage opens the signature
 * capture page with the same id, and RefreshPage repeats the load with the stored id.
 */
using DriverAssistant.Mobile.Interfaces;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Models;
using DriverAssistant.Mobile.LocalDB;
using SQLite;
using System.Threading.Tasks;
using DriverAssistant.Mobile.Pages.Controls;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    public class SignatureCaptureComponentViewModel : BaseComponentViewModel
    {

        private INavigateService navigateService { get; set; }

        public ICommand NavigateToSignature { get; private set; }

        private IDriverContext driverContext { get; set; }

        private IMessageService messageService { get; set; }

        private int componentId;

        /// <summary>
        /// A plain auto-property with no change notification of its own, so LoadSignatureIdAsync
        /// raises it by hand after assigning it.
        /// </summary>
        public bool isEnabled { get; set; }

        private ImageSource _ImagePathDisplay;
        public ImageSource ImagePathDisplay
        {
            get { return _ImagePathDisplay; }
            set { _ImagePathDisplay = value; OnPropertyChanged("ImagePathDisplay"); }
        }

        public SignatureCaptureComponentViewModel(INavigateService navigateService, IDriverContext driverContext, IMessageService message)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            messageService = message;
            NavigateToSignature = new Xamarin.Forms.Command(async () => await NavigatePage());
        }

        public async Task LoadSignatureIdAsync(int id)
        {
            this.componentId = id;
            BaseLoadStopComponent loadStopComponent = await driverContext.GetAsync<BaseLoadStopComponent>(id);
            CompletedDateTime = loadStopComponent.ClientCompletedDateTimeOffset;
            Title = loadStopComponent.Title;
            Description = loadStopComponent.Description;
            BaseComponentId = loadStopComponent.LoadStopComponentId;
            isEnabled = isNotCompleted;
            OnPropertyChanged("isEnabled");
            
            // Only completed steps have an image path to show. Incomplete ones keep whatever
            // ImagePathDisplay already held.
            if (loadStopComponent.ClientCompletedDateTimeOffset.HasValue)
            {
                GetImage(loadStopComponent.GetComponent<SignatureCaptureComponent>().ImageSavePath);
            }
           
        }


        public Task RefreshPage()
        {
            return LoadSignatureIdAsync(componentId);
        }

        private void GetImage(string fullPath)
        {
            // Any path that begins with http, including https addresses, is treated as remote and
            // loaded by URI. Anything else is read as a local file, such as the file the signature
            // page writes.
            if (fullPath.StartsWith("http"))
            {
                ImagePathDisplay = ImageSource.FromUri(new Uri(fullPath));
            }
            else
            {
                ImagePathDisplay = ImageSource.FromFile(fullPath);
            }
        }

        public async Task NavigatePage()
        {
            // Passes the id kept by LoadSignatureIdAsync, so that method must have run first.
            await navigateService.PushAsync<SignatureCapturePage, int>( componentId);
        }
    }
}
