/*
 * Pairs a ConsentTypeCode with an Action string; MFAOConsentRequestSaveEntity.ConsentAction holds
 * a list of these.
 */
using System;

namespace BrasaRex.DTO
{
    public class MFAOConsentActionEntity : BaseEntity
    {
        public string ConsentTypeCode { get; set; }
        public string Action { get; set; }
    }
}
