/*
 * Flat record for one piece of content: names, headlines and details in Thai and English, image
 * and icon paths, attachments, five display windows, three action-button slots, four menu slots
 * and targeting values for gender, age and transaction. Almost every member is a plain
 * auto-property with no checks. The only logic is in IsNDID and IsFIN, which are computed on each
 * read from the ActionType and ActionURL values of the three slots, so changing those fields
 * changes the flags at once. Numbered fields are grouped by their digit, so slot 2 means
 * ActionType2, ActionURL2, ButtonNameTH2 and so on.
 */
using System;

namespace BrasaRex.DTO
{
    public class ContentEntity : BaseEntity
    {

            public int ContentID { get; set; }
            public int CategoryID { get; set; }
            public int BusinessUnit { get; set; }
            public int ContentType { get; set; }
            public string ContentName { get; set; }
            public int ProductStatus { get; set; }
            public string ProductCode { get; set; }
            public string NameThai { get; set; }
            public string NameEnglish { get; set; }
            public string HeadlineThai { get; set; }
            public string HeadlineEnglish { get; set; }
            public string DetailThai { get; set; }
            public string DetailEnglish { get; set; }
            public string NotificationMsg { get; set; }
            public string BannerDescription { get; set; }
            public string IconThaiPath { get; set; }
            public string IconEnglishPath { get; set; }
            public string ImageThaiPath { get; set; }
            public string ImageEnglishPath { get; set; }
            public string HotImage { get; set; }
            public int? HotLevel { get; set; }
            public string HotDescription { get; set; }
            public string AttachFile1 { get; set; }
            public string AttachFile2 { get; set; }
            public string AttachFile3 { get; set; }
            public string AttachFile4 { get; set; }
            public string AttachFile5 { get; set; }
            public string AttachURL { get; set; }
            public bool SharedFacebook { get; set; }
            public string TagKeyword { get; set; }
            /// <summary>
            /// Sequence is a nullable decimal here, while ContentPublished uses int? and
            /// ContentCategory a string, so copying a value between them needs a conversion.
            /// </summary>
            public decimal? Sequence { get; set; }
            public int? Pin { get; set; }
            public bool DefaultBanner { get; set; }
            public bool IsActive { get; set; }
            /// <summary>
            /// PublishDate is not nullable, so an unset value reads as DateTime.MinValue rather
            /// than null, unlike CreateDate, UpdateDate, EffectDate and ExpiredDate.
            /// </summary>
            public DateTime PublishDate { get; set; }
            /// <summary>
            /// Five nullable begin/end pairs follow; this class does not check that a begin comes
            /// before its end or that pairs do not overlap.
            /// </summary>
            public DateTime? Display1Begin { get; set; }
            public DateTime? Display1End { get; set; }
            public DateTime? Display2Begin { get; set; }
            public DateTime? Display2End { get; set; }
            public DateTime? Display3Begin { get; set; }
            public DateTime? Display3End { get; set; }
            public DateTime? Display4Begin { get; set; }
            public DateTime? Display4End { get; set; }
            public DateTime? Display5Begin { get; set; }
            public DateTime? Display5End { get; set; }
            public int? ButtonTheme { get; set; }
            /// <summary>
            /// Three action slots follow, each with a type, lead flag, URL, product code and Thai
            /// and English button names; IsNDID and IsFIN test only the type and URL of each slot.
            /// </summary>
            public int? ActionType1 { get; set; }
            public bool IsLead1 { get; set; }
            public string ActionURL1 { get; set; }
            public string ActionProductCode1 { get; set; }
            public int? ActionType2 { get; set; }
            public string ButtonNameTH1 { get; set; }
            public string ButtonNameEN1 { get; set; }
            public bool IsLead2 { get; set; }
            public string ActionURL2 { get; set; }
            public string ActionProductCode2 { get; set; }
            public string ButtonNameTH2 { get; set; }
            public string ButtonNameEN2 { get; set; }
            public int? ActionType3 { get; set; }
            public bool IsLead3 { get; set; }
            public string ActionURL3 { get; set; }
            public string ActionProductCode3 { get; set; }
            public string ButtonNameTH3 { get; set; }
            public string ButtonNameEN3 { get; set; }
            public int? Gender { get; set; }
            /// <summary>
            /// Three nullable begin/end age pairs; nothing here validates their order or range.
            /// </summary>
            public int? Age1Begin { get; set; }
            public int? Age1End { get; set; }
            public int? Age2Begin { get; set; }
            public int? Age2End { get; set; }
            public int? Age3Begin { get; set; }
            public int? Age3End { get; set; }
            public string CustomerType { get; set; }
            public string TransactionType { get; set; }
            public int? TransactionAmount { get; set; }
            public bool IsDelete { get; set; }
            public string SubCateryName { get; set; }
            public string ParentCategoryName { get; set; }
            public string IpadImageThaiPath { get; set; }
            public string IpadImageEnglishPath { get; set; }
            
            /// <summary>
            /// Page and template values exist only for action slots 1 and 2 in this class; slot 3
            /// has none.
            /// </summary>
            public int? ActionPage1 { get; set; }
            public int? ActionTemplate1 { get; set; }
            public int? ActionPage2 { get; set; }
            public int? ActionTemplate2 { get; set; }
            public DateTime? CreateDate { get; set; }
            public string CreateBy { get; set; }
            public DateTime? UpdateDate { get; set; }
            public string UpdateBy { get; set; }
            public int ContentPage { get; set; }
            public int OperatingSystem { get; set; }
            public DateTime? EffectDate { get; set; }
            public DateTime? ExpiredDate { get; set; }

            /// <summary>
            /// Four menu slots line up by number with ProductCode1 to ProductCode4 and IsnewMenu1
            /// to IsnewMenu4, and IsnewMenu is a nullable bool, so null stays distinct from false.
            /// </summary>
            public int? MenuID1 { get; set; }
            public int? MenuID2 { get; set; }
            public int? MenuID3 { get; set; }
            public int? MenuID4 { get; set; }

            public string ProductCode1 { get; set; }
            public string ProductCode2 { get; set; }
            public string ProductCode3 { get; set; }
            public string ProductCode4 { get; set; }
            public bool? IsnewMenu1 { get; set; }
            public bool? IsnewMenu2 { get; set; }
            public bool? IsnewMenu3 { get; set; }
            public bool? IsnewMenu4 { get; set; }
            /// <summary>
            /// English URLs per action slot; IsNDID and IsFIN compare only ActionURL1 to
            /// ActionURL3, never these.
            /// </summary>
            public string ActionURLEN1 { get; set; }
            public string ActionURLEN2 { get; set; }
            public string ActionURLEN3 { get; set; }

            /// <summary>
            /// True when any slot has ActionType 4 and its ActionURL exactly equal to "34".
            /// Example: ActionType2 = 4 with ActionURL2 = "34" gives true; ActionType1 = 4 with
            /// ActionURL1 = "34 " gives false because of the trailing space. A null ActionType
            /// never equals 4 under lifted comparison, so empty slots count as no match.
            /// </summary>
            public bool IsNDID
            {
                get
                {
                    if
                    ((ActionType1 == 4 && ActionURL1 == "34")
                        ||
                        (ActionType2 == 4 && ActionURL2 == "34")
                        ||
                        (ActionType3 == 4 && ActionURL3 == "34")
                        )
                    {
                        return true;
                    }

                    return false;
                }
            }




        public string SubTitleTh { get; set; }
        public string SubTitleEn { get; set; }
        /// <summary>
        /// Same test as IsNDID but with two accepted URL values, "41" and "48", in any of the three
        /// slots. Example: ActionType3 = 4 and ActionURL3 = "48" gives true even when slots 1 and 2
        /// are null; ActionType1 = 3 with ActionURL1 = "41" gives false because the type must be 4.
        /// </summary>
        public bool IsFIN
        {
            get
            { if
                ((ActionType1 == 4 && ActionURL1 == "41")
                    || (ActionType2 == 4 && ActionURL2 == "41")
                    || (ActionType3 == 4 && ActionURL3 == "41")
                    || (ActionType1 == 4 && ActionURL1 == "48")
                    || (ActionType2 == 4 && ActionURL2 == "48")
                    || (ActionType3 == 4 && ActionURL3 == "48"))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
