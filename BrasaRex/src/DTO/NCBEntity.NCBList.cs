/*
 * Describes one entry with Thai and English text pairs and picks the pair for the current language
 * in two read-only properties. NCBList wraps a set of these with the inherited record total.
 */
using BrasaRex.SAL;

namespace BrasaRex.DTO
{
    public class NCBEntity : BaseEntity
    {
        public int NCBID { get; set; }
        public string NCBThai { get; set; }
        public string NCBEnglish { get; set; }
        public string NCBDescriptionThai { get; set; }
        public string NCBDescriptionEnglish { get; set; }
        public int? NCBFee { get; set; }
        public string NCBKMBThai { get; set; }
        public string NCBKMBEnglish { get; set; }
        public int? NCBForFENLAREX { get; set; }
        public int? NCBForNCB { get; set; }
        public bool? ActiveStatus { get; set; }
        public string IconFilePath { get; set; }
        public string DisplayNCB
        {
            get
            {
                // The comparison is exact and case-sensitive: Language "th" returns NCBThai, while
                // "en", "TH" or any other value returns NCBEnglish, with no fallback when the
                // chosen field is null.
                if (PrinoMex.Current.Language == "th")
                {
                    return NCBThai;
                }
                else
                {
                    return NCBEnglish;
                }
            }
        }
        public string NCBRunningID { get; set; }
        public string NCBTermsTH { get; set; }
        public string NCBTermsEN { get; set; }
        /// <summary>
        /// Uses the same "th" test as DisplayNCB, so both pick the same language for a given
        /// Language value.
        /// </summary>
        public string NCBTerms
        {
            get
            {
                if (PrinoMex.Current.Language == "th")
                {
                    return NCBTermsTH;
                }
                else
                {
                    return NCBTermsEN;
                }
            }
        }
    }

    public class NCBList : TotalRecords
    {
        /// <summary>
        /// Data is not initialized, so it is null until assigned.
        /// </summary>
        public System.Collections.Generic.List<NCBEntity> Data { set; get; }
    }

}
