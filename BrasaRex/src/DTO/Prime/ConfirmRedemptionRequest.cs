/*
 * Plain request body for confirming a redemption; ContentType is an int here, while the reply
 * types use the ContentType enum.
 */
namespace BrasaRex.DTO.Prime
{
    public class ConfirmRedemptionRequest
    {
        public string citizenID { get; set; }
        public int PrivilegeID { get; set; }
        public int Coupon { get; set; }
        public string QuotaType { get; set; }
        public int ContentType { get; set; }
        public string custID { get; set; }
    }
}
