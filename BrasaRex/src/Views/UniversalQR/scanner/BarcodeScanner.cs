/*
 * Cross-platform scanner view that holds bindable analyzing and torch flags and raises two events.
 * Platform code calls NotifyBarcode or NotifyFlashError, which forward the scan text or a flash
 * failure to subscribers.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.UniversalQR.scanner
{
    public class BarcodeScannerView : View
    {
        public event EventHandler<BarcodeEventArgs> BarcodeDetected;
        public event EventHandler FlashErrorDetected;

        /// <summary>
        /// Plain property rather than a bindable one, so it does not take data binding.
        /// </summary>
        public BarcodeTypes SelectedTypes { get; set; }

        /// <summary>
        /// Defaults to true, so analysis is on unless it is set to false.
        /// </summary>
        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(bool), defaultValue: true, BindingMode.OneWay);

        public bool IsAnalyzing
        {
            get { return ((bool)GetValue(IsAnalyzingProperty)); }
            set { SetValue(IsAnalyzingProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so the torch starts off.
        /// </summary>
        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(bool), defaultValue: false, BindingMode.OneWay);

        public bool IsTorchOn
        {
            get { return ((bool)GetValue(IsTorchOnProperty)); }
            set { SetValue(IsTorchOnProperty, value); }
        }
        public void NotifyBarcode(string stringValue)
        {
            // With no subscribers the null-conditional call does nothing, and the scan is dropped.
            BarcodeDetected?.Invoke(this, new BarcodeEventArgs(stringValue));
        }
        public void NotifyFlashError()
        {
            // Handlers receive null event args, so they must not read them.
            FlashErrorDetected?.Invoke(this, null);
        }
    }
    public class BarcodeEventArgs : EventArgs
    {
        public BarcodeEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }
}
