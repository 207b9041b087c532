/*
 * Describes one KCC card account as plain strings; ApproveDate and ActiveAccount also arrive as
 * text and are not parsed here.
 */
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLKCCAccountEntity : BaseEntity
    {
        public string AccountNo { get; set; }
        public string CardNo { get; set; }
        public string OrgID { get; set; }
        public string Logo { get; set; }
        public string CardType { get; set; }
        public string ActiveAccount { get; set; }
        public string ApproveDate { get; set; }
        public string IdType { get; set; }
        public string CallCenterContact { get; set; }
    }
}
