/*
 * Takes a scanner result through QRScanResultCommand, which accepts it only while IsAnalyzing is
 * true and then queues SaveScanResult on the main thread. SaveScanResult re-reads the component by
 * the id given at construction and writes the code's text and format into its barcode part. It
 * then marks the component completed and Dirty, stores it, may start a sync, closes the page and
 * finally shows any post-completion message. IsAnalyzing starts false and this class only clears
 * it, so results are ignored until it is set true from outside.
 */
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ZXing;

namespace DriverAssistant.Mobile.ViewModels.Components
{
    /// <summary>
    /// View model of the scanner page: the first code read is stored in the barcode component
    /// (its text and format), and the page closes.
    /// </summary>
    public class ScanPageViewModel : BaseComponentViewModel
    {
        private readonly INavigateService navigateService;
        private readonly IDriverContext driverContext;
        private readonly IMessageService messageService;
        private readonly IAuthenticatedSyncService authenticateService;
        /// <summary>
        /// Fixed for the view model's life; each save loads the stored component fresh by this id
        /// rather than holding a copy.
        /// </summary>
        private readonly int componentId;
        private bool _IsScanning;
        private bool _IsAnalyzing;

        public bool IsScanning
        {
            get => _IsScanning;
            set { _IsScanning = value; OnPropertyChanged(nameof(IsScanning)); }
        }

        public bool IsAnalyzing
        {
            get => _IsAnalyzing;
            set { _IsAnalyzing = value; OnPropertyChanged(nameof(IsAnalyzing)); }
        }

        public ICommand QRScanResultCommand { get; private set; }

        public ScanPageViewModel(IDeviceManagerService device, INavigateService navigateService, IDriverContext driverContext, IMessageService message, IAuthenticatedSyncService authenticate, int componentId)
        {
            this.navigateService = navigateService;
            this.driverContext = driverContext;
            this.messageService = message;
            this.authenticateService = authenticate;
            this.componentId = componentId;
            // The scanner reports from its own thread and may report again before it stops, so
            // only the first result while analyzing is taken, and it is saved on the UI thread.
            QRScanResultCommand = new Command<Result>(result =>
            {
                if (IsAnalyzing)
                {
                    // Cleared on the scanner's thread before the save is queued, so a report that
                    // arrives while the save waits for the main thread finds it false.
                    IsAnalyzing = false;
                    device.BeginInvokeOnMainThread(async () => await SaveScanResult(result));
                }
            });
        }

        public async Task SaveScanResult(Result result)
        {
            var component = await driverContext.GetAsync<BaseLoadStopComponent>(componentId);
            var barCode = component.GetComponent<BarCodeScanComponent>();
            barCode.Result = result.Text;
            // The ZXing format enum's name is stored as text, for example QR_CODE.
            barCode.ResultType = result.BarcodeFormat.ToString();
            component.SetComponent(barCode);
            component.ClientCompletedDateTimeOffset = CompletedDateTime = DateTimeOffset.Now;
            component.Dirty = true;
            // A non-zero result from UpdateAsync starts a sync that is not awaited.
            if (await driverContext.UpdateAsync(component) != 0)
            {
                authenticateService.TryToSyncFireandForget();
            }
            // The page closes before the alert, so the message appears over the page beneath.
            await navigateService.PopAsync();
            if (!string.IsNullOrEmpty(component.PostCompletedMessage))
            {
                await messageService.DisplayAlert(string.Empty, component.PostCompletedMessage, "OK");
            }
        }
    }
}
