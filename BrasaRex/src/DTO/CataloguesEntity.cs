/*
 * One catalogue: its ID, name, product type, and a separate image path for TH and EN.
 */
namespace BrasaRex.DTO
{
    public class CataloguesEntity : BaseEntity
    {
        public string CatalogueID { get; set; }
        public string CatalogueName { get; set; }
        public string ImagePathTH { get; set; }
        public string ImagePathEN { get; set; }
        public string ProductType { get; set; }

    }
}
