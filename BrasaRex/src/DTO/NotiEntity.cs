/*
 * Carries an outcome. Result and IsError start false and are set independently, so neither implies
 * the other. ErrorCode and ErrorMessage start null.
 */
namespace BrasaRex.DTO
{
    public class NotiEntity : BaseEntity
    {
        public NotiEntity()
        {

        }

        private bool result = false;
        public bool Result
        {
            get
            {
                return result;
            }
            set
            {
                this.result = value;
            }
        }

        private bool _isError = false;
        public bool IsError
        {
            get
            {
                return _isError;
            }
            set
            {
                this._isError = value;
            }
        }



        /// <summary>
        /// The code and the message are separate fields; setting one leaves the other as it was.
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
