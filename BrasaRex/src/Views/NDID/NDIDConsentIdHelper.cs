namespace BrasaRex.Views.NDID
{
    /// <summary>
    /// Content ids of the NDID consent pages (ContentDetailPage(productID)).
    /// </summary>
    public static class NDIDConsentIdHelper
    {
        /// <summary>
        /// Each member's value is the content id that its name ends with.
        /// </summary>
        public enum NDIDActionEnums
        {
            StockNew_MA451 = 451
        }
    }
}
