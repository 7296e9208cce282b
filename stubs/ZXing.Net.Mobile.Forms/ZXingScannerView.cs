// Stand-in for ZXing.Net.Mobile.Forms.ZXingScannerView (package ZXing.Net.Mobile.Forms, not served):
// instead of a camera, the phone stand-in hands it an image file (Scan); the image is read with
// SkiaSharp and decoded with ZXing.Net.
using System.Windows.Input;
using SkiaSharp;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// A barcode camera view: while scanning and analyzing, a barcode it sees is passed to
    /// ScanResultCommand.
    /// </summary>
    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);
        public static readonly BindableProperty IsAnalyzingProperty = BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);
        public static readonly BindableProperty ScanResultCommandProperty = BindableProperty.Create(nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView), null);

        public bool IsScanning { get => (bool)GetValue(IsScanningProperty); set => SetValue(IsScanningProperty, value); }

        public bool IsAnalyzing { get => (bool)GetValue(IsAnalyzingProperty); set => SetValue(IsAnalyzingProperty, value); }

        public ICommand ScanResultCommand { get => (ICommand)GetValue(ScanResultCommandProperty); set => SetValue(ScanResultCommandProperty, value); }

        /// <summary>
        /// The camera sees the image in the file. While scanning and analyzing, ScanResultCommand
        /// executes with a barcode found in it. Returns that result, or null when the view is not
        /// looking or no barcode is found.
        /// </summary>
        public Result Scan(string imageFile)
        {
            if (!IsScanning || !IsAnalyzing)
            {
                return null;
            }
            Result result;
            using (SKBitmap decoded = SKBitmap.Decode(imageFile))
            using (SKBitmap bitmap = decoded.Copy(SKColorType.Bgra8888))
            {
                var source = new RGBLuminanceSource(bitmap.Bytes, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
                result = new BarcodeReaderGeneric { Options = { TryHarder = true } }.Decode(source);
            }
            if (result != null && ScanResultCommand?.CanExecute(result) == true)
            {
                ScanResultCommand.Execute(result);
            }
            return result;
        }
    }
}
