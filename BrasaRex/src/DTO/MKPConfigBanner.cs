/*
 * Maps banner records from a JSON feed onto typed properties via Newtonsoft attributes.
 * MKPBannerList wraps the banners with a result flag and an error description.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrasaRex.DTO
{
    public  class MKPBannerEntity
    {
        /// <summary>
        /// Each JsonProperty attribute fixes the JSON key. On serialization, keys are written with
        /// exactly this mixed casing, whatever the C# property is called.
        /// </summary>
        [JsonProperty("contenT_ID")]
        public int ContentId { get; set; }

        [JsonProperty("contenT_TYPE")]
        public int ContentType { get; set; }

        [JsonProperty("contenT_NAME")]
        public string ContentName { get; set; }

        [JsonProperty("partneR_ID")]
        public int PartnerId { get; set; }

        [JsonProperty("categorY_CODE")]
        public string CategoryCode { get; set; }

        [JsonProperty("categorY_NAME")]
        public string CategoryName { get; set; }

        [JsonProperty("displaY_TYPE")]
        public int DisplayType { get; set; }

        [JsonProperty("banneR_PATH_TH")]
        public string BannerPathTH { get; set; }

        [JsonProperty("banneR_PATH_EN")]
        public string BannerPathEN { get; set; }

        /// <summary>
        /// Typed as `object`, so whatever JSON value arrives is kept as is. Callers must check its
        /// runtime type before using it as text.
        /// </summary>
        [JsonProperty("linktopagE_TH")]
        public object LinkToPageTH { get; set; }

        [JsonProperty("linktopagE_EN")]
        public object LinkToPageEN { get; set; }

        /// <summary>
        /// DisplayBegin, DisplayEnd and PublishDate are non-nullable. A missing key leaves
        /// `DateTime.MinValue`, and nothing here checks that begin precedes end.
        /// </summary>
        [JsonProperty("displaY_BEGIN")]
        public DateTime DisplayBegin { get; set; }

        [JsonProperty("displaY_END")]
        public DateTime DisplayEnd { get; set; }

        [JsonProperty("publisH_DATE")]
        public DateTime PublishDate { get; set; }

        [JsonProperty("publisH_BY")]
        public string PublishBy { get; set; }

        /// <summary>
        /// A `float`, so fractional sort values are allowed, and ordering must compare numbers, not
        /// strings.
        /// </summary>
        [JsonProperty("sorT_ORDER")]
        public float SortOrder { get; set; }
        [JsonProperty("iS_ACTIVE")]
        public bool IsActive { get; set; }
    }
    public class MKPBannerList : BaseEntity
    {


        /// <summary>
        /// Not initialised, so this is null whenever the payload has no banner_List key. Check
        /// Result and ErrorDesc before iterating.
        /// </summary>
        [JsonProperty("banner_List")]
        public List<MKPBannerEntity> Banners { get; set; }
        [JsonProperty("result")]
        public bool Result { get; set; }
        [JsonProperty("errorDesc")]
        public string ErrorDesc { get; set; }



    }
}
