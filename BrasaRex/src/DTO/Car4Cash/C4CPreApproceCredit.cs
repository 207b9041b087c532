/*
 * Describes pre-approved credit offers. Amounts and term count are nullable, so a figure that is
 * not supplied stays null rather than reading as zero. The wrapper starts with an empty list,
 * which ListPreApprove exposes and lets callers replace.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Car4Cash
{
    public class C4CPreApproveCreditEntity
    {
        public decimal? approveAmount { get; set; }
        public decimal? installmentAmount { get; set; }
        public int? installmentTerms { get; set; }
        public decimal? disburseAmount { get; set; }
    }

    public class C4CListPreApproveCredit
    {
        private List<C4CPreApproveCreditEntity> _listPreApproveCredit;
        public C4CListPreApproveCredit()
        {
            _listPreApproveCredit = new List<C4CPreApproveCreditEntity>();
        }

        public List<C4CPreApproveCreditEntity> ListPreApprove
        {
            get { return _listPreApproveCredit; }
            set { _listPreApproveCredit = value; }
        }
    }
}
