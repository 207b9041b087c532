/*
 * Holds one banner campaign: IDs, category names, Thai and English detail text and images, display
 * dates and up to three action slots. Each slot pairs an ActionType int with Thai and English URL
 * strings and Thai and English button names. The three read-only flags scan those slots and need
 * no other state.
 */
using System;

namespace BrasaRex.DTO
{
    public class BannerCampaignEntity:BaseEntity
    {
        public int CampaignID { get; set; }
        public int BannerMasterID { get; set; }
        public string BannerName { get; set; }
        public int CategoryID { get; set; }
        public int CampaignType { get; set; }
        public int CampaignTarget { get; set; }
        public string CampaignName { get; set; }
        public int CampaignStatus { get; set; }
        public string CampaignCode { get; set; }
        public string DetailThai { get; set; }
        public string DetailEnglish { get; set; }
        public string IconThaiPath { get; set; }
        public string IconEnglishPath { get; set; }
        public string ImageThaiPath { get; set; }
        public string ImageEnglishPath { get; set; }
        /// <summary>
        /// Sequence, OperatingSystem and BannerType are nullable, so null means no value was given;
        /// the other ints read 0 when unset.
        /// </summary>
        public int? Sequence { get; set; }
        public bool IsActive { get; set; }
        public DateTime PublishDate { get; set; }
        public int ActionType1 { get; set; }
        public string ActionURL1 { get; set; }
        public string ActionURLEN1 { get; set; }
        public int ActionType2 { get; set; }
        public string ActionURL2 { get; set; }
        public string ActionURLEN2 { get; set; }
        public int ActionType3 { get; set; }
        public string ActionURL3 { get; set; }
        public string ActionURLEN3 { get; set; }
        public bool IsDelete { get; set; }
        public string SubCateryName { get; set; }
        public string ParentCategoryName { get; set; }
        public int CampaignPage { get; set; }
        public int? OperatingSystem { get; set; }
        /// <summary>
        /// DisplayBegin is required, while DisplayEnd is nullable; nothing here compares them.
        /// </summary>
        public DateTime DisplayBegin { get; set; }
        public DateTime? DisplayEnd { get; set; }
        public string ButtonNameTH1 { get; set; }
        public string ButtonNameEN1 { get; set; }
        public string ButtonNameTH2 { get; set; }
        public string ButtonNameEN2 { get; set; }
        public string ButtonNameTH3 { get; set; }
        public string ButtonNameEN3 { get; set; }
        public int? BannerType { get; set; }
        public string BannerTemplateID { get; set; }
        public string LeadRefNo { get; set; }
        /// <summary>
        /// True when any of the three slots has ActionType 4 and its Thai-side ActionURL equal to
        /// "34". ActionURLEN fields are never checked. For example, with ActionType1 = 4 and
        /// ActionURL1 = "34", this is true even if slots 2 and 3 are empty.
        /// </summary>
        public bool IsNDID
        {
            get
            {
                // String == compares ordinally and gives false for null, so an unset URL never
                // matches.
                if ((ActionType1 == 4 && ActionURL1 == "34") ||
                    (ActionType2 == 4 && ActionURL2 == "34") ||
                    (ActionType3 == 4 && ActionURL3 == "34"))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Same three-slot test with "56"; for example, ActionType2 = 4 and ActionURL2 = "56" makes
        /// this true and leaves IsNDID false unless another slot matches "34".
        /// </summary>
        public bool IsJHW
        {
            get
            {
                if ((ActionType1 == 4 && ActionURL1 == "56") ||
                    (ActionType2 == 4 && ActionURL2 == "56") ||
                    (ActionType3 == 4 && ActionURL3 == "56"))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Same test with "48". Different slots can match different codes, so more than one of
        /// these flags can be true for the same banner.
        /// </summary>
        public bool IsFIN
        {
            get
            {
                if ((ActionType1 == 4 && ActionURL1 == "48") ||
                    (ActionType2 == 4 && ActionURL2 == "48") ||
                    (ActionType3 == 4 && ActionURL3 == "48"))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
