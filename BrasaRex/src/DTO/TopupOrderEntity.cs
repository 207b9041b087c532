/*
 * Plain fields for a top-up order; unlike the other classes here, it does not derive from
 * BaseEntity.
 */
namespace BrasaRex.DTO
{
    public class TopupOrderEntity
    {
        public string BillID { get; set; }
        public string PartnerID { get; set; }

        public string site { get; set; }
        public int CustType { get; set; }

        public string Language { get; set; }
    }
}
