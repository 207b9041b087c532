/*
 * Related-content results: a list of published content items, and a business row giving each
 * related item's ids, category, type, product code, and Thai and English names, headlines, icons
 * and images. Members are public fields rather than properties.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class RelatedContentPublished
    {
        public List<ContentPublished> RelatedContents;
    }

    public class RelatedContentPublishedBusinessEntity
    {
        public int ContentID;
        public int ContentRelatedID;
        public int CategoryID;
        public int ContentType;
        public string ProductCode;
        public string NameThai;
        public string NameEnglish;
        public string HeadlineThai;
        public string HeadlineEnglish;
        public string IconThaiPath;
        public string IconEnglishPath;
        public string ImageThaiPath;
        public string ImageEnglishPath;
    }
    public class RelatedContentPublishedBusinessList : TotalRecords
    {
        public List<RelatedContentPublishedBusinessEntity> RelatedContents;
    }
}
