using System;

namespace BrasaRex.DTO
{
    /// <summary>
    /// Base of the service results: the error fields every response carries and the audit fields
    /// the server fills in.
    /// </summary>
    public class BaseEntity
    {
        #region ===== Property =====
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }

        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Set by the server when the error is to be shown on an unsuccess page instead of a dialog.
        /// </summary>
        public bool? IsUnsuccessPage { get; set; }
        /// <summary>
        /// Next step the server asks for: 1 a code (OTP/PIN) to confirm, 0 the other confirm step,
        /// -1 no verification.
        /// </summary>
        public int? ConfirmFlow { get; set; }
        /// <summary>
        /// Detail kept for the mobile log when the result was built from a failed call, for
        /// example the HTTP status of an X06 error.
        /// </summary>
        public string LogMessage { get; set; }
        #endregion

        /// <summary>
        /// An error is any ErrorCode holding a character other than '0'; null, empty and all-zero
        /// codes ("0000", "000000") mean success.
        /// </summary>
        public bool IsError()
        {
            if (ErrorCode == null) return false;
            foreach (var c in ErrorCode)
            {
                if (c != '0') return true;
            }
            return false;
        }
    }
}
