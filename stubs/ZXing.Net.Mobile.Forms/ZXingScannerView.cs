// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerView: the camera barcode scanner view. This host has no
// camera, so no frame is ever analysed and OnScanResult is never raised; the view keeps the scanner's
// state (scanning, analysing, torch) as the page sets it.
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        public bool IsTorchOn
        {
            get => (bool)GetValue(IsTorchOnProperty);
            set => SetValue(IsTorchOnProperty, value);
        }

        public MobileBarcodeScanningOptions Options { get; set; }

        /// <summary>Asks the camera to focus; there is no camera here.</summary>
        public void AutoFocus()
        {
        }
    }
}
