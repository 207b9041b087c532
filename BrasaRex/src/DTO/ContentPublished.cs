/*
 * Published view of one content item, exposed mostly as public fields; only HeadlineThai and
 * ImageThaiPath are properties, so code that reads properties alone, such as reflection through
 * GetProperties, sees just those two. Related items hang off a nested RelatedContentPublished, and
 * every numeric value is nullable, so null means not set rather than 0.
 */
using System;

namespace BrasaRex.DTO
{
    public class ContentPublished : BaseEntity
    {

        public int? ContentId;
        public int? CategoryId;        
        public int? BusinessUnitId;
        public int? ContentType;

        public int? ProductStatus;
        public string ProductCode;
        public string NameThai;
        public string NameEnglish;
        public string HeadlineThai { get; set; }
        public string HeadlineEnglish;
        public string DetailThai;
        public string DetailEnglish;
        public string IconThaiPath;
        public string IconEnglishPath;
        public string ImageThaiPath { get; set; }
        public string ImageEnglishPath;
        public string AttachFile1;
        public string AttachFile2;
        public string AttachFile3;
        public string AttachFile4;
        public string AttachFile5;
        public string AttachURL;

        public bool SharedFacebook;
        public string TagKeyword;
        /// <summary>
        /// Sequence is int? here but decimal? in ContentEntity, so a fractional value is lost when
        /// copied into this field.
        /// </summary>
        public int? Sequence;

        /// <summary>
        /// PublishDate is nullable here, unlike the non-nullable one in ContentEntity and
        /// ContentPublishedBusinessEntity.
        /// </summary>
        public DateTime? PublishDate;
        public int? ActionType1;
        public string ActionProductCode1;
        public int? ActionPage1;
        public string ActionURL1;
        public int? ActionTemplate1;

        public int? ActionType2;
        public string ActionProductCode2;
        public int? ActionPage2;
        public string ActionURL2;
        public int? ActionTemplate2;

        /// <summary>
        /// Slot 3 carries page and template values here, which ContentEntity lacks for its third
        /// slot.
        /// </summary>
        public int? ActionType3;
        public string ActionProductCode3;
        public int? ActionPage3;
        public string ActionURL3;
        public int? ActionTemplate3;

        public int? ButtonTheme;
        /// <summary>
        /// Coordinates are double? here but strings in ContentPublishedBusinessEntity, so moving
        /// between the two needs parsing or formatting.
        /// </summary>
        public double? Latitude;
        public double? Longitude;

        public int? LocationType;
        /// <summary>
        /// LocationName is an int? here but a string in ContentPublishedBusinessEntity.
        /// </summary>
        public int? LocationName;
        public string Address;
        public string Phone;
        public string Description;

        public RelatedContentPublished RelatedContentPublished;

        public ContentPublished()
        {

        }
    }
}
