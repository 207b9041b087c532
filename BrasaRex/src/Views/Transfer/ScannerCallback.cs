/*
 * Base callback for the universal QR scan page; OnScanResult receives the page and scanned text
 * and does nothing unless overridden.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Appround;
using BrasaRex.Views.Custom;
using BrasaRex.Views.UniversalQR;
using BrasaRex.Views.Wallet;
using Newtonsoft.Json;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace BrasaRex.Views.Transfer
{
    public class ScannerCallback
    {
        public virtual void OnScanResult(UniversalQRScanPage page, string resultscanner)
        {

        }
    }
}
