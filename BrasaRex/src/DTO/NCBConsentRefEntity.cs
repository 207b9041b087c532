/*
 * Pairs a reference string with an optional date; NCBConsentRefList holds these in Result, which
 * is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class NCBConsentRefEntity : BaseEntity
    {
        public string ncbConsentRef { set; get; }
        public DateTime? ncbConsentDate { set; get; }
    }

    public class NCBConsentRefList : TotalRecords
    {
        public List<NCBConsentRefEntity> Result { set; get; }
    }
}
