/*
 * Holds a customer ID with transfer and bill-pay limits as nullable ints behind plain properties.
 */
namespace BrasaRex.DTO
{
    public class PersonnelLimitEntity : BaseEntity
    {
        private string _custid;
        /// <summary>
        /// Nullable, so null means no limit value was given, distinct from a limit of 0.
        /// </summary>
        private int? _transferlimit;
        private int? _billpaylimit;

        public string CustID
        {
            set { _custid = value; }
            get { return _custid; }
        }
        public int? TransferLimit
        {
            set { _transferlimit = value; }
            get { return _transferlimit; }
        }
        public int? BillPayLimit
        {
            set { _billpaylimit = value; }
            get { return _billpaylimit; }
        }
    }
}
