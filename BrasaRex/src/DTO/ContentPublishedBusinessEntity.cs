/*
 * Property-based record of one published content item, built on BaseEntity with nested related
 * items in a RelatedContentPublishedBusinessList. It has no logic or validation. Compared with
 * ContentPublished, it holds fewer attachments and action fields, keeps coordinates as strings and
 * adds targeting values for gender, age, customer and transaction, plus a lead target identifier.
 */
using System;

namespace BrasaRex.DTO
{
    public class ContentPublishedBusinessEntity : BaseEntity
    {
        /// <summary>
        /// These ints are not nullable, so an unset ContentID, CategoryID, BusinessUnitID,
        /// ContentType or ProductStatus reads as 0.
        /// </summary>
        public int ContentID { get; set; }
        public string BannerDescription { get; set; }
        public int CategoryID { get; set; }
        public int BusinessUnitID { get; set; }
        public int ContentType { get; set; }
        public int ProductStatus { get; set; }
        public string ProductCode { get; set; }
        public string NameThai { get; set; }
        public string NameEnglish { get; set; }
        public string HeadlineThai { get; set; }
        public string HeadlineEnglish { get; set; }
        public string DetailThai { get; set; }
        public string DetailEnglish { get; set; }
        public string NotificationMsg { get; set; }
        public string IconThaiPath { get; set; }
        public string IconEnglishPath { get; set; }
        public string IpadImageThaiPath { get; set; }
        public string IpadImageEnglishPath { get; set; }
        public string ImageThaiPath { get; set; }
        public string ImageEnglishPath { get; set; }
        public string AttachFile1 { get; set; }
        public string AttachFile2 { get; set; }
        public string AttachFile3 { get; set; }
        /// <summary>
        /// Only three attachment slots exist here, against five in ContentEntity and
        /// ContentPublished.
        /// </summary>
        public string AttachURL { get; set; }
        public bool SharedFacebook { get; set; }
        public string TagKeyword { get; set; }
        public decimal? Sequence { get; set; }
        public int? Pin { get; set; }
        public bool DefaultBanner { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Not nullable, so a missing publish date reads as DateTime.MinValue.
        /// </summary>
        public DateTime PublishDate { get; set; }
        /// <summary>
        /// Slot 1 has no lead flag, and slot 3 has no page, template or button-name fields, so the
        /// three action slots are not symmetric here.
        /// </summary>
        public int? ActionType1 { get; set; }
        public string ActionURL1 { get; set; }
        public string ActionProductCode1 { get; set; }
        public int? ActionPage1 { get; set; }
        public int? ActionTemplate1 { get; set; }
        public int? ActionType2 { get; set; }
        public bool IsLead2 { get; set; }
        public string ActionURL2 { get; set; }
        public string ActionProductCode2 { get; set; }
        public int? ActionPage2 { get; set; }
        public int? ActionTemplate2 { get; set; }
        public int? ActionType3 { get; set; }
        public bool IsLead3 { get; set; }
        public string ActionURL3 { get; set; }
        public string ActionProductCode3 { get; set; }
        public int? Gender { get; set; }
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
        /// <summary>
        /// Related items use the list type with TotalRecords, not the RelatedContentPublished type
        /// used by ContentPublished.
        /// </summary>
        public RelatedContentPublishedBusinessList RelatedContentPublished { get; set; }

        /// <summary>
        /// Latitude and Longitude are strings, so numeric use requires parsing, and an empty or
        /// badly formed value must be handled by the caller.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public int? LocationType { get; set; }
        public string LocationName { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// Holds the text that ContentPublished keeps in its Description field.
        /// </summary>
        public string Desc { get; set; }
        public string TargetLeadID { get; set; }
        public int? ButtonTheme { get; set; }

    }
}
