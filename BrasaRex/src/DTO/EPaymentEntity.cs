/*
 * Carries a reference system, reference key and AutherizeType together with an IsVerfyPin flag.
 */
namespace BrasaRex.DTO
{
    public class EPaymentEntity : BaseEntity
    {
        public string RefSys { get; set; }

        public string RefKey { get; set; }

        public AutherizeType RefType { get; set; }

        public bool IsVerfyPin { get; set; }
    }
}
