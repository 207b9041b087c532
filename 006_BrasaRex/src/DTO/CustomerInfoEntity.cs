namespace BrasaRex.DTO
{
    /// <summary>
    /// Basic profile holding just the ICustomerInfoEntity members.
    /// </summary>
    public class CustomerInfoEntity : BaseEntity,ICustomerInfoEntity
    {
        public string FirstNameTH { get; set; }
        public string LastNameTH { get; set; }
        public string FirstNameEN { get; set; }
        public string LastNameEN { get; set; }
        public string MobileNoOTP { get; set; }
        public string ProfileImageBase { get; set; }
        public string RefNo { get; set; }
    }
    /// <summary>
    /// Shared name, mobile, image and reference members, so code can use either customer type
    /// through one contract.
    /// </summary>
    public interface ICustomerInfoEntity
    {
        string FirstNameTH { get; set; }
        string LastNameTH { get; set; }
        string FirstNameEN { get; set; }
        string LastNameEN { get; set; }
        string MobileNoOTP { get; set; }
        string ProfileImageBase { get; set; }
        string RefNo { get; set; }

    }
}
