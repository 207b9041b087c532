/*
 * Holds one background image with a nullable date window, Thai and English greetings, two image
 * paths and flags. No code here checks the dates or the flags.
 */
using System;

namespace BrasaRex.DTO
{
    public class BackgroundImageEntity: BaseEntity
    {
        /// <summary>
        /// Either bound may be null, and nothing checks that StartDate comes before EndDate.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Description { get; set; }
        public string GreetingTH { get; set; }
        public string GreetingEN { get; set; }
        public string ImagePath { get; set; }
        public string KSEImagePath { get; set; }
        public int ImageType { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }
    }
}
