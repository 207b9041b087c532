/*
 * Holds a biller category's Thai and English names and its member BillerList, and resolves a
 * display name by language. Both the property and the method prefer the name matching the
 * language, then fall back to the other name when that one is blank. The property always uses the
 * current app language, while the method accepts a language and uses the app language only when
 * that argument is blank.
 */
using BrasaRex.SAL;

namespace BrasaRex.DTO
{
    public class BillerCategoryEntity : BaseEntity
    {
        public string BillerCateEN { get; set; }
        public string BillerCateTH { get; set; }
        public BillerList BillerMember { get; set; }

        public string BillerCateName
        {
            get
            {
                // Compared case-insensitively, so "TH" and "th" both pick Thai, unlike the exact
                // match in BankEntity.
                var lang = PrinoMex.Current.Language;
                var cateName = "";
                if (lang.Equals("th" , System.StringComparison.OrdinalIgnoreCase))
                {
                    cateName = BillerCateTH;
                }
                else
                {
                    cateName = BillerCateEN;
                }
                // Fallback example: with language "en", BillerCateEN "" and BillerCateTH set, the
                // Thai name is returned. If both names are blank, the blank value is returned.
                if (cateName.IsNullOrEmptyOrWhiteSpace())
                {
                    if (lang.Equals("th", System.StringComparison.OrdinalIgnoreCase))
                    {
                        cateName = BillerCateEN;
                    }
                    else
                    {
                        cateName = BillerCateTH;
                    }
                }
                return cateName;
            }
        }

        /// <summary>
        /// The lang argument overrides the app language; any non-Thai value, such as "en" or "jp",
        /// picks English first.
        /// </summary>
        public string GetBillerCateName(string lang)
        {
            var cateName = "";

            // A null, empty or whitespace argument falls back to the current app language, so the
            // method then matches the BillerCateName property.
            if (lang.IsNullOrEmptyOrWhiteSpace())
            {
                lang = PrinoMex.Current.Language;
            }


            if (lang.Equals("th", System.StringComparison.OrdinalIgnoreCase))
            {
                cateName = BillerCateTH;
            }
            else
            {
                cateName = BillerCateEN;
            }
            if (cateName.IsNullOrEmptyOrWhiteSpace())
            {
                if (lang.Equals("th", System.StringComparison.OrdinalIgnoreCase))
                {
                    cateName = BillerCateEN;
                }
                else
                {
                    cateName = BillerCateTH;
                }
            }
            return cateName;
        }
    }
}
