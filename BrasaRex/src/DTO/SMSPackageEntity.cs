/*
 * An SMS package option, with an ID, display texts and an ordering number.
 */
namespace BrasaRex.DTO
{
    public class SMSPackageEntity : BaseEntity
    {
        public string PackageID { get; set; }
        public int OrderNo { get; set; }
        public string PackageName { get; set; }
        public string PackageDescription { get; set; }
    }
}
