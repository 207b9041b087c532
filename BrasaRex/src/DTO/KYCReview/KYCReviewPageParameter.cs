/*
 * Defines a JSON-mapped list-of-values item, a list wrapper whose constructor starts it empty, and
 * a bundle of one KYCReviewPersonalInfo with four wrappers that IsCompleteParameter checks for
 * presence.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaRex.DTO.KYCReview
{
    public class KYCListOfValueEntity
    {
        [JsonProperty("listOfValueID")]
        public string ListOfValueID { get; set; }

        [JsonProperty("listOfValueType")]
        public string ListOfValueType { get; set; }

        [JsonProperty("listOfValueName")]
        public string ListOfValueName { get; set; }

        /// <summary>
        /// A missing order key deserializes to 0, since Order is a non-nullable int.
        /// </summary>
        [JsonProperty("order")]
        public int Order { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("listOfValueNameTH")]
        public string ListOfValueNameTH { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
    }

    public class KYCListOfValueList : TotalRecords
    {
        public KYCListOfValueList()
        {
            // The setter can still replace this list with null afterwards.
            ListValue = new List<ListOfValueEntity>();
        }

        public List<ListOfValueEntity> ListValue { get; set; }
    }

    public class KYCReviewOccupationInfoPageParameters
    {
        public KYCReviewPersonalInfo Info { get; set; }

        public KYCListOfValueList Occupations { get; set; }

        public KYCListOfValueList Incomes { get; set; }

        public KYCListOfValueList SourceOfDeposits { get; set; }

        public KYCListOfValueList OpenObjectives { get; set; }

        /// <summary>
        /// Checks references only: Info plus four empty lists gives true, while a null Incomes
        /// alone gives false.
        /// </summary>
        public bool IsCompleteParameter => Info != null && Occupations != null && Incomes != null && SourceOfDeposits != null && OpenObjectives != null;
    }
}
