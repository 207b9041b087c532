/*
 * Holds ProductEntity records in Products, null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class ProductList : TotalRecords
    {
        public List<ProductEntity> Products { get; set; }
    }
}
