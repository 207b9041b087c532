/*
 * Carries, for one CustID, five int values (MarkAcc, NotiAll, NotiLogin, NotiTransaction,
 * NotiSetting), created-by and updated-by names, and an error code and message. Every property is
 * a plain get and set over a private field. The empty constructor leaves the ints at 0 and the
 * strings null.
 */
namespace BrasaRex.DTO
{
    public class RequestStatusNotiAndMask : BaseEntity
    {
        public RequestStatusNotiAndMask()
        {

        }
        private string custID;
        public string CustID
        {
            get { return this.custID; }
            set { this.custID = value; }
        }

        /// <summary>
        /// Held as ints, not bools, so any value is stored; this type sets no range for them.
        /// </summary>
        private int markAcc;
        public int MarkAcc
        {
            get { return this.markAcc; }
            set { this.markAcc = value; }
        }

        private int notiAll;
        public int NotiAll
        {
            get { return this.notiAll; }
            set { this.notiAll = value; }
        }

        private int notiLogin;
        public int NotiLogin
        {
            get { return this.notiLogin; }
            set { this.notiLogin = value; }
        }

        private int notiTransaction;
        public int NotiTransaction
        {
            get { return this.notiTransaction; }
            set { this.notiTransaction = value; }
        }

        private int notiSetting;
        public int NotiSetting
        {
            get { return this.notiSetting; }
            set { this.notiSetting = value; }
        }

        private string createdBy;
        public string CreatedBy
        {
            get { return this.createdBy; }
            set { this.createdBy = value; }
        }

        private string updatedBy;
        public string UpdatedBy
        {
            get { return this.updatedBy; }
            set { this.updatedBy = value; }
        }

        /// <summary>
        /// The error fields sit beside the request data in the same object, and nothing here links
        /// them to the values above.
        /// </summary>
        private string errorCode;
        public string ErrorCode
        {
            get { return this.errorCode; }
            set { this.errorCode = value; }
        }

        private string errorMessage;
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; }
        }

    }
}
