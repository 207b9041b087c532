/*
 * A data record for one registration entry: the proxy and its type, CIF, channel, contact details,
 * status, language, reference number and the requester and receiver flags. Every property stores
 * and returns its value as given, except ProxyIDFormat, which is computed again from ProxyID on
 * each read through AccountUtils.GetFormatPromptPay. A new instance starts with every string field
 * empty, the nullable flags and date unset, and ActType set to RegisterRTP.
 */
using System;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    /// <summary>
    /// Entity of RTP information
    /// </summary>
    public class RTPRegisterInfoEntity  : BaseEntity
    {
        #region Fields
        /// <summary>
        /// String fields start as string.Empty, so the getters return an empty string rather than
        /// null until a caller assigns null.
        /// </summary>
        string _lang = string.Empty;
        string _mobileNo = string.Empty;
        string _blacklistReason = string.Empty;
        string _status = string.Empty;
        string _email = string.Empty;
        string _channel = string.Empty;
        string _proxyID = string.Empty;
        string _cif = string.Empty;
        /// <summary>
        /// Without a value, UpdateTime stays null, which keeps "never set" apart from a real
        /// timestamp.
        /// </summary>
        DateTime? _updateTime;
        /// <summary>
        /// The nullable flags have three states, so null (not given) can be told apart from an
        /// explicit false.
        /// </summary>
        bool? _receiver;
        bool? _requester;
        string _tranRefNo = string.Empty;
        /// <summary>
        /// This field has no initializer, so ProxyType reads as the enum's zero value until it is
        /// assigned.
        /// </summary>
        ProxyType _proxyType;
        /// <summary>
        /// A new entity reports the RegisterRTP activity until a caller changes ActType.
        /// </summary>
        ActivityType _actType = ActivityType.RegisterRTP;
        bool? _hasRegis;
        bool? _hasEdit;
        #endregion

        #region Public Properties

        public string CIFID
        {
            get { return _cif; }
            set { _cif = value; }
        }

        public string ProxyID
        {
            get { return _proxyID; }
            set { _proxyID = value; }
        }


        public ProxyType ProxyType
        {
            get { return _proxyType; }
            set { _proxyType = value; }
        }

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public bool? Requester
        {
            get { return _requester; }
            set { _requester = value; }
        }

        public bool? Receiver
        {
            get { return _receiver; }
            set { _receiver = value; }
        }
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
        public string BlacklistReason
        {
            get { return _blacklistReason; }
            set { _blacklistReason = value; }
        }
        public string MobileNo
        {
            get { return _mobileNo; }
            set { _mobileNo = value; }
        }
        public string Lang
        {
            get { return _lang; }
            set { _lang = value; }
        }
        public DateTime? UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }
        public string ReferenceNo
        {
            get { return _tranRefNo; }
            set { _tranRefNo = value; }
        }
        /// <summary>
        /// These four flags are auto-properties with no backing field and default to false, unlike
        /// the nullable Requester and Receiver above.
        /// </summary>
        public bool selectReceiver { get; set; }
        public bool selectSend { get; set; }

        public bool RequesterDefault { get; set; }

        public bool ReceiverDefault { get; set; }

        public ActivityType ActType
        {
            get { return _actType; }
            set { _actType = value; }
        }

        /// <summary>
        /// check reigster or not
        /// </summary>
        public bool? HasRegis
        {
            get { return _hasRegis; }
            set { _hasRegis = value; }
        }

        /// <summary>
        /// check edit proxy or not
        /// </summary>
        public bool? HasEdit
        {
            get { return _hasEdit; }
            set { _hasEdit = value; }
        }

        /// <summary>
        /// This property is read-only and keeps no cached value, so a change to ProxyID shows on
        /// the next read.
        /// </summary>
        public string ProxyIDFormat
        {
            get
            {
                return AccountUtils.GetFormatPromptPay(ProxyID);
            }
        }
        #endregion

    }
}
