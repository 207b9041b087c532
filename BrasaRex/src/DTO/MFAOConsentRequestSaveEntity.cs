/*
 * Holds customer IDs, channel and action time with a list of consent actions; ActionDateTime is an
 * unparsed string and ConsentAction starts null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class MFAOConsentRequestSaveEntity : BaseEntity
    {
        public string CustId { get; set; }
        public string CitizenId { get; set; }
        public string CIFID { get; set; }
        public string Channel { get; set; }
        public string ActionDateTime { get; set; }
        public List<MFAOConsentActionEntity> ConsentAction { get; set; }
    }
}
