/*
 * Result of a statement request: fee account, destination account, copy count, decimal fee,
 * reference number and transaction date as text.
 */
namespace BrasaRex.DTO.Statement.FSS
{
    public class FSSResultEntity:BaseEntity
    {
        public RequestAccountEntity FeeAccount { get; set; }
        public string ToAccount { get; set; }
        public int Copy { get; set; }
        public decimal FeeAmount { get; set; }
        public string RefNo { get; set; }
        public string TransDate { get; set; }
    }
}
