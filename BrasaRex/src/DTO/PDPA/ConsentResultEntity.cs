/*
 * Top-level consent result: a nullable outcome flag, header, body and footer texts, link captions
 * and URLs, a version string, and the consent groups and remarks shown beneath.
 */
using BrasaRex.ViewModels.Base;
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.PDPA
{
    public class ConsentResultEntity : BaseEntity
    {
        /// <summary>
        /// Has three states: true, false, or null when the source gives no value.
        /// </summary>
        public bool? ConsentResult { get; set; }

        public string ConsentHeader { get; set; }

        public string ConsentBody { get; set; }

        public string ConsentFooter { get; set; }

        public string ConsentFooterLink { get; set; }

        public string ConsentFooterLinkUrl { get; set; }

        public string LinkCaption { get; set; }

        public string LinkUrl { get; set; }

        public string Version { get; set; }

        public List<ConsentGroupEntity> ConsentGroup { get; set; }

        public List<ConsentRemarkEntity> RemarkList { get; set; }
    }
}
