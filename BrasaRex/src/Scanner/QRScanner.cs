using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Views.UniversalQR;

namespace BrasaRex.Scanner
{
    /// <summary>
    /// The QR scanner that menu 69 opens once the marketplace is open and has banners: the
    /// app's universal QR scan page, holding the marketplace banners it was opened with.
    /// </summary>
    public class QRScanner : UniversalQRScanPage
    {
        public List<MKPBannerEntity> Banners { get; }

        public QRScanner(List<MKPBannerEntity> banners)
        {
            Banners = banners;
        }
    }
}
