/*
 * Holds mobile country-code entries and a list of them with an optional default ID. The list is
 * created in the constructor, so it is never null on a new object.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class MobileCountryEntity : BaseEntity
    {
        public int MobileCountryID { get; set; }
        public string CountryCode { get; set; }
        public string MobileCountryCode { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// An ordinary settable string, not computed from CountryCode or MobileCountryCode, so it
        /// must be filled in separately.
        /// </summary>
        public string MobileCountryFull { set; get; }
    }
    public class MobileCountryList : TotalRecords
    {
        public MobileCountryList()
        {
            Countries = new List<MobileCountryEntity>();
        }
        public List<MobileCountryEntity> Countries { get; set; }
        /// <summary>
        /// Nullable, so "no default" (null) stays distinct from an ID of 0.
        /// </summary>
        public int? MobileCountryDefaultID { get; set; }
    }
}
