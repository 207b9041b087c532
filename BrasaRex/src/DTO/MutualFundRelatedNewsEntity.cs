/*
 * Holds one news item linked to a fund: title, detail and an optional date that is null when none
 * is given.
 */
using System;
using Newtonsoft.Json;
namespace BrasaRex.DTO
{
    public class MutualFundRelatedNewsEntity : BaseEntity
    {
        public string RelatedNews { get; set; }
        public string RelatedNewsDetail { get; set; }
        public DateTime? RelatedNewsDate { get; set; }



    }
}
