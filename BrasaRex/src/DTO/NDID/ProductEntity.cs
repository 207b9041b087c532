/*
 * Holds one product with Thai and English name, image and detail URL, plus a nullable group and
 * active flag.
 */
namespace BrasaRex.DTO.NDID
{
    public class ProductEntity : BaseEntity
    {
        public int ProductID { get; set; }

        public int? ProductGroup { get; set; }

        public string ProductNameTH { get; set; }

        public string ProductNameEN { get; set; }

        public string ProductImageTH { get; set; }

        public string ProductImageEN { get; set; }

        public string ProductDetailUrlTH { get; set; }

        public string ProductDetailUrlEN { get; set; }

        /// <summary>
        /// Null is distinct from false here.
        /// </summary>
        public bool? ActiveStatus { get; set; }
    }
}
