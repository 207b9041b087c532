/*
 * A reward catalog item with point and cash costs, remaining stock and per-language image paths,
 * plus a list wrapper that starts empty. Costs and quantity are nullable, so a missing value stays
 * null rather than reading as zero.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class RedeemProductEntity : BaseEntity
    {
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductDesc { get; set; }
        public int? PointOnly { get; set; }
        public int? PointRequired { get; set; }
        public decimal? CashRequired { get; set; }
        public int? RemainQuantity { get; set; }
        public string ImagePathTH { get; set; }
        public string ImagePathEN { get; set; }
        public string ImageID { get; set; }
        public string PaymentType { get; set; }
    }
    public class RedeemProductList : TotalRecords
    {
        public RedeemProductList()
        {
            RedeemProduct = new List<RedeemProductEntity>();
        }

        public List<RedeemProductEntity> RedeemProduct { get; set; }
    }
}
