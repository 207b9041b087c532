/*
 * Holds one insurance banner together with its product page. Most text comes in Thai and English
 * pairs (TH and EN suffixes): four numbered detail boxes and two header-and-detail sections per
 * language. No member derives a value; the type only carries data.
 */
namespace BrasaRex.DTO
{
    public class InsuranceBannerEntity : BaseEntity
    {
        public int insuranceID { get; set; }
        public string imagePath { get; set; }
        /// <summary>
        /// Banner position as a number; nothing in this type sorts by it.
        /// </summary>
        public int bannerOrder { get; set; }
        public bool activeStatus { get; set; }
        public string tagMessage { get; set; }
        public string productNameTH { get; set; }
        public string productNameEN { get; set; }
        public string productDetailImage { get; set; }
        public string linkInsure { get; set; }
        /// <summary>
        /// The Thai and English box sets are separate fields, so changing how many boxes there are
        /// means touching both sets.
        /// </summary>
        public string box1DetailTH { get; set; }
        public string box2DetailTH { get; set; }
        public string box3DetailTH { get; set; }
        public string box4DetailTH { get; set; }
        public string box1DetailEN { get; set; }
        public string box2DetailEN { get; set; }
        public string box3DetailEN { get; set; }
        public string box4DetailEN { get; set; }
        public string headerDetailTH1 { get; set; }
        public string detailTH1 { get; set; }
        public string headerDetailEN1 { get; set; }
        public string detailEN1 { get; set; }
        public string headerDetailTH2 { get; set; }
        public string detailTH2 { get; set; }
        public string headerDetailEN2 { get; set; }
        public string detailEN2 { get; set; }
        public string companyNameTH { get; set; }
        public string companyNameEN { get; set; }
        public string remarkDetailTH { get; set; }
        public string remarkDetailEN { get; set; }
        /// <summary>
        /// Held as an int rather than a bool, unlike activeStatus; this type sets no range on it.
        /// </summary>
        public int isProductDetailPopUp { get; set; }
        public string popupDetailTH { get; set; }
        public string popupDetailEN { get; set; }
        public string buttonDetailTH { get; set; }
        public string buttonDetailEN { get; set; }
        public string buttonPopupDetailTH { get; set; }
        public string buttonPopupDetailEN { get; set; }
    }
}
