/*
 * Holds a success flag plus signature, signature data and password strings, with no logic.
 */
namespace BrasaRex.DTO
{
    public class UserTouchEntity: BaseEntity
    {
        public bool IsSuccess { get; set; }

        public string Signature { get; set; }

        public string SignatureData { get; set; }

        public string Password { get; set; }


    }
}
