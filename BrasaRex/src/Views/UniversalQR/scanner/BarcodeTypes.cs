using System;

namespace BrasaRex.Views.UniversalQR.scanner
{
    /// <summary>
    /// BarcodeTypes represents a bit mask of possible barcode types.
    /// Since this enum has the Flags attribute, you can combine these values.
    /// </summary>
    [Flags]
    public enum BarcodeTypes
    {
        /// <summary>
        /// Each value is a distinct power of two, so types combine with |, for example QRCode |
        /// EAN13 = 65. Zero matches no named type.
        /// </summary>
        EAN13 = 1,
        EAN8 = 2,
        UPCE = 4,
        Code39 = 8,
        Code93 = 16,
        Code128 = 32,
        QRCode = 64,
        DataMatrix = 128,
        PDF417 = 256,
        AZTEC = 512,
        Codabar = 1024,
        ITF = 2048,
        UPCA = 4096,
    }
}
