using BrasaRex.ViewModels.Base;
using Newtonsoft.Json;
using System;

namespace BrasaRex.DTO.PDPA
{
    /// <summary>
    /// Privacy notice with Syrorel and Brabedex variants of its header and body.
    /// </summary>
    public class PrivacyNoticeEntity : BaseEntity
    {
        public int? PrivacyNoticeID { get; set; }

        public string Version { get; set; }

        public string HeaderSyrorel { get; set; }

        public string HeaderBrabedex { get; set; }

        public string BodySyrorel { get; set; }

        public string BodyBrabedex { get; set; }

        public string Link { get; set; }

        /// <summary>
        /// EffectiveDate and Status are nullable, so absent values stay null.
        /// </summary>
        public DateTime? EffectiveDate { get; set; }

        public int? Status { get; set; }
    }
}
