/*
 * A list of registration entries returned together with an OTP reference number and a transaction
 * state, on top of the record counts inherited from TotalRecords.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrasaRex.DTO
{
    /// <summary>
    /// RTP Register Info List
    /// </summary>
    public class RTPRegisterInfoList : TotalRecords
    {
        #region Fields
        List<RTPRegisterInfoEntity> _regisInfo;
        string _otpReferenceNo = string.Empty;
        /// <summary>
        /// Until a caller assigns TranState, a new list reports RequestMobileAtATMSuccess.
        /// </summary>
        TransactionState _tranState = TransactionState.RequestMobileAtATMSuccess;
        #endregion

        public RTPRegisterInfoList()
            : base()
        {
            // Because the list is created here, RegisterInfo is empty rather than null on a new
            // object, unless the setter later assigns null.
            _regisInfo = new List<RTPRegisterInfoEntity>();
        }

        public List<RTPRegisterInfoEntity> RegisterInfo
        {
            get { return _regisInfo; }
            set { _regisInfo = value; }
        }

        public string OTPReferenceNo
        {
            get { return _otpReferenceNo; }
            set { _otpReferenceNo = value; }
        }

        public TransactionState TranState
        {
            get { return _tranState; }
            set { _tranState = value; }
        }
    }
}
