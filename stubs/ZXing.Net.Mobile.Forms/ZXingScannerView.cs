// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerView: the camera barcode scanner view. This host has no
// camera, so no frame is ever analysed; the view keeps the scanner's state (scanning, analysing, torch) as
// the page sets it, and RaiseScanResult hands on a decoded result, as the platform renderer does (the
// launcher's scan command plays the camera through it).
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

        /// <summary>The platform side found a barcode: OnScanResult gets it.</summary>
        public void RaiseScanResult(Result result) => OnScanResult?.Invoke(result);

        /// <summary>Asks the camera to focus; there is no camera here.</summary>
        public void AutoFocus()
        {
        }
    }
}
