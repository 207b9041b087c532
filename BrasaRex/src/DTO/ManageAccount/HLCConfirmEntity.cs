/*
 * Same shape as HLAConfirmEntity plus CardNo; TransDate stays a string, so nothing here parses it.
 */
namespace BrasaRex.DTO.ManageAccount
{
    public class HLCConfirmEntity : BaseEntity
    {
        public AccountEntity Account { get; set; }
        public string CardNo { get; set; }
        public string RefNo { get; set; }
        public string TransDate { get; set; }
    }
}
