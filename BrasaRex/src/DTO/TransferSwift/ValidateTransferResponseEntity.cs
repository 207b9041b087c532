namespace BrasaRex.DTO.TransferSwift
{
    /// <summary>
    /// Sender details the bank holds, returned when a transfer passes the limit check.
    /// </summary>
    public class ValidateTransferResponseEntity : BaseEntity
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string SwiftAddress { get; set; }
    }
}
