/*
 * Pairs an AccountEntity with a reference number and a transaction date kept as text.
 */
namespace BrasaRex.DTO.ManageAccount
{
    public class HLAConfirmEntity : BaseEntity
    {
        public AccountEntity Account { get; set; }
        public string RefNo { get; set; }
        public string TransDate { get; set; }
    }
}
