/*
 * Receives the text of a detected barcode in the IFin signing flow.
 */
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.IFin.Sign
{
    public interface IFinApplicationScanBarcodePageCallback
    {
        void OnBarcodeDetected(string text);
    }
}
