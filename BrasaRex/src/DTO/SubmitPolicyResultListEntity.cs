/*
 * Each result adds a sequence and policy number to PreValidationAlvavikEntity; the list starts
 * empty and carries TotalRecords' count.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class SubmitPolicyResultEntity:PreValidationAlvavikEntity
    {
        public int SeqNo { get; set; }

        public string PolicyNo { get; set; }
    }

    public class SubmitPolicyResultList:TotalRecords
    {
        public List<SubmitPolicyResultEntity> Result { get; set; } = new List<SubmitPolicyResultEntity>();
    }
}
