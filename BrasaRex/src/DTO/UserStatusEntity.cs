/*
 * Holds a user's status flag, type code, citizen ID, date of birth as text and a reference number.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO
{
    public class UserStatusEntity : BaseEntity
    {
        public bool? UserStatus { get; set; }
        public int? UserType { get; set; }
        public string CitizenID { get; set; }
        public string DateOfBirth { get; set; }
        public string RefNo { get; set; }
    }
}
