/*
 * Mirrors ConsentResultEntity for withdrawal: a nullable result flag, header, body, footer and
 * link texts, a version, and WithdrawGroup lists. It has no remark list.
 */
using System;
using System.Collections.Generic;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.PDPA
{
    public class WithdrawResultEntity : BaseEntity
    {
        /// <summary>
        /// Null means the source supplied no result, which is distinct from false.
        /// </summary>
        public bool? WithdrawResult { get; set; }

        public string ConsentHeader { get; set; }

        public string ConsentBody { get; set; }

        public string ConsentFooter { get; set; }

        public string ConsentFooterLink { get; set; }

        public string ConsentFooterLinkUrl { get; set; }

        public string LinkCaption { get; set; }

        public string LinkUrl { get; set; }

        public string Version { get; set; }

        public List<WithdrawGroupEntity> WithdrawGroup { get; set; }
    }
}
