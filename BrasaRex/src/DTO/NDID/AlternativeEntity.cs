/*
 * Holds reference values, an expiry date and bar-code, bar-code text and QR-code results, every
 * one kept as a plain string.
 */
namespace BrasaRex.DTO.NDID
{
    public class AlternativeEntity : BaseEntity
    {
        public string refNo { get; set; }
        public string BarCodeResult { get; set; }
        public string BarCodeTextResult { get; set; }
        public string QRCodeResult { get; set; }
        public string ExpireDate { get; set; }
        public string RefCode { get; set; }
    }
}
