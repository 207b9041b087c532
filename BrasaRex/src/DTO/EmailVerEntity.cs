/*
 * Holds email verification data for a customer: old, new, main and return addresses, a reference
 * number, counters, dates kept as strings, several result flags and a nested ResultEntity. Every
 * property is a plain get and set over its own private field, with no validation or cross-field
 * logic, so related values such as VerEmail and VerificationEmail, or EmailOld and EmailNew, are
 * independent and nothing here keeps them in step.
 */
namespace BrasaRex.DTO
{
    public class EmailVerEntity : BaseEntity
    {
        public EmailVerEntity()
        {

        }

        private string _show_popup_date;
        private string _cust_id;
        private string _count;
        private bool _verification_email;
        /// <summary>
        /// Dates in this class are strings, so no parsing or format check happens on assignment.
        /// </summary>
        private string _created_date;
        private string _created_by;
        private string _update_date;
        private string _update_by;
        private string _email;
        private string _citizenID;
        private string _mainEmail;
        private string _returnEmail;

        private string _ref_no;
        private double _day;
        private int _status;
        private int _verify_count;

        private string _email_new;
        private string _email_old;
        private bool _verEmail;
        private bool result;

        private bool _isFlowAppform;
        private bool _isSuccess;
        private string _verify_email_first;

        private ResultEntity _resultEmail;

        public string CustID
        {
            get { return _cust_id; }
            set { _cust_id = value; }
        }

        public string ShowPopupDate
        {
            get { return _show_popup_date; }
            set { _show_popup_date = value; }
        }

        /// <summary>
        /// Count is a string while VerifyCount is an int; they are separate fields and neither
        /// updates the other.
        /// </summary>
        public string Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public bool VerificationEmail
        {
            get { return _verification_email; }
            set { _verification_email = value; }
        }

        /// <summary>
        /// Declared as string, this hides the CreatedDate inherited from BaseEntity, which
        /// DebentureHistoryEntity reads through .Value; code holding this object as a BaseEntity
        /// reaches the inherited member, not this one.
        /// </summary>
        public string CreatedDate
        {
            get { return _created_date; }
            set { _created_date = value; }
        }

        public string CreatedBy
        {
            get { return _created_by; }
            set { _created_by = value; }
        }

        public string UpdatedDate
        {
            get { return _update_date; }
            set { _update_date = value; }
        }

        public string UpdateBy
        {
            get { return _update_by; }
            set { _update_by = value; }
        }

        public string RefNo
        {
            get { return _ref_no; }
            set { _ref_no = value; }
        }

        public string EmailOld
        {
            get { return _email_old; }
            set { _email_old = value; }
        }

        public string EmailNew
        {
            get { return _email_new; }
            set { _email_new = value; }
        }

        public int VerifyCount
        {
            get { return _verify_count; }
            set { _verify_count = value; }
        }

        /// <summary>
        /// Plain int, so an unset status reads as 0 and cannot be told apart from a status of 0.
        /// </summary>
        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public bool VerEmail
        {
            get { return _verEmail; }
            set { _verEmail = value; }
        }

        public bool Result
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }

        public string CitizenID
        {
            get
            {
                return _citizenID;
            }
            set
            {
                _citizenID = value;
            }
        }

        /// <summary>
        /// A double, so fractional days can be stored; it defaults to 0.
        /// </summary>
        public double Day
        {
            get
            {
                return _day;
            }
            set
            {
                _day = value;
            }
        }
        public string MainEmail
        {
            get
            {
                return _mainEmail;
            }
            set
            {
                _mainEmail = value;
            }
        }

        /// <summary>
        /// Reads and writes _returnEmail.
        /// </summary>
        public string RetrunEmail
        {
            get
            {
                return _returnEmail;
            }
            set
            {
                _returnEmail = value;
            }
        }
        public bool IsFlowAppform
        {
            get
            {
                return _isFlowAppform;
            }
            set
            {
                _isFlowAppform = value;
            }
        }

        public bool IsSuccess
        {
            get
            {
                return _isSuccess;
            }
            set
            {
                _isSuccess = value;
            }
        }

        /// <summary>
        /// Null until assigned, so callers reading its fields must check it first.
        /// </summary>
        public ResultEntity ResultEmail
        {
            get
            {
                return _resultEmail;
            }
            set
            {
                _resultEmail = value;
            }
        }

        public string VerifyEmailFirst
        {
            get
            {
                return _verify_email_first;
            }
            set
            {
                _verify_email_first = value;
            }
        }
    }

}
