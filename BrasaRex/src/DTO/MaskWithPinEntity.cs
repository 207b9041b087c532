/*
 * Carries an outcome as a Result flag and an IsError flag, both starting false, plus an error code
 * and a message that start null. Result and IsError are set independently, so neither implies the
 * other.
 */
namespace BrasaRex.DTO
{
    public class MaskWithPinEntity : BaseEntity
    {
        public MaskWithPinEntity()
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
        /// The error code and message are not linked to IsError in this type.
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
