/*
 * Holds one consent item as offered for withdrawal: the same order, ID, type code, text and value
 * as ConsentEntity, plus a WithdrawMessage.
 */
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.PDPA
{
    public class WithdrawEntity : BaseEntity
    {
        public int? ConsentOrder { get; set; }

        public string ConsentID { get; set; }

        public string ConsentTypeCode { get; set; }

        public string ConsentText { get; set; }

        public string ConsentValue { get; set; }

        public string WithdrawMessage { get; set; }
    }
}
