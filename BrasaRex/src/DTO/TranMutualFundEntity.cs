/*
 * Holds mutual fund transaction records and a list wrapper for them. The first group of properties
 * wraps explicit private fields with a plain get and set, and the later ones are auto-properties;
 * both kinds behave the same. DisplayTranDate is the one derived value, read from the TranDate
 * field on each access. TranMutualFundList creates its Order list up front.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class TranMutualFundEntity : BaseEntity
    {
        /// <summary>
        /// An unset record has TranId 0, since the field is a non-nullable int.
        /// </summary>
        private int _tranId = 0;
        public int TranId { get => _tranId; set => _tranId = value; }

        private string _tranCode;
        public string TranCode { get => _tranCode; set => _tranCode = value; }

        private string _tranType;
        public string TranType { get => _tranType; set => _tranType = value; }

        private string _sessionId;
        public string SessionId { get => _sessionId; set => _sessionId = value; }

        private DateTime? _tranDate;
        public DateTime? TranDate
        {
            get
            {
                return _tranDate;
            }
            set
            {
                _tranDate = value;
            }
        }

        /// <summary>
        /// Read-only and computed on each read from _tranDate through the ToDateTimeStringFormat
        /// extension, so it follows every later change to TranDate and cannot be assigned.
        /// </summary>
        public string DisplayTranDate
        {
            get
            {
                return _tranDate.ToDateTimeStringFormat();
            }
        }

        private string _custId;
        public string CustId { get => _custId; set => _custId = value; }

        private string _username;
        public string Username { get => _username; set => _username = value; }

        private string _cifID;
        public string CIFID { get => _cifID; set => _cifID = value; }

        private string _mfAccountNo;
        public string MFAccountNo { get => _mfAccountNo; set => _mfAccountNo = value; }

        private string _fundCode;
        public string FundCode { get => _fundCode; set => _fundCode = value; }

        private string _fundName;
        public string FundName { get => _fundName; set => _fundName = value; }


        private string _fundNameEN;
        public string FundNameEN { get => _fundNameEN; set => _fundNameEN = value; }

        private string _fundNameTH;
        public string FundNameTH { get => _fundNameTH; set => _fundNameTH = value; }

        private decimal? _amount;
        /// <summary>
        /// Amount and Fee are nullable, so null means not supplied rather than zero.
        /// </summary>
        public decimal? Amount { get => _amount; set => _amount = value; }

        private decimal? _fee;
        public decimal? Fee { get => _fee; set => _fee = value; }

        /// <summary>
        /// Transtatus and the ErrCode and DescCode pairs are stored as given; nothing here maps the
        /// codes to their descriptions.
        /// </summary>
        private int? _transtatus;
        public int? Transtatus { get => _transtatus; set => _transtatus = value; }

        private string _errCode1;
        public string ErrCode1 { get => _errCode1; set => _errCode1 = value; }

        private string _errCode2;
        public string ErrCode2 { get => _errCode2; set => _errCode2 = value; }

        private string _descCode1;
        public string DescCode1 { get => _descCode1; set => _descCode1 = value; }

        private string _descCode2;
        public string DescCode2 { get => _descCode2; set => _descCode2 = value; }

        private string _descFundCode;
        public string DescFundCode { get => _descFundCode; set => _descFundCode = value; }

        public string ToFund { get; set; }

        public string FromFund { get; set; }

        public bool isShowName { get; set; }

        public decimal? UnitAmount { get; set; }

        public string DesFundNameTH { get; set; }

        public string DesFundNameEN { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Set separately from Amount; nothing here derives one from the other, so the two can
        /// disagree.
        /// </summary>
        public string AmountString { get; set; }

    }

    public class TranMutualFundList:TotalRecords
    {
        private List<TranMutualFundEntity> _order;
        public List<TranMutualFundEntity> Order { get => _order; set => _order = value; }

        /// <summary>
        /// Order starts as an empty list, though the setter accepts any value, null included.
        /// </summary>
        public TranMutualFundList()
        {
            _order = new List<TranMutualFundEntity>();
        }

    }
}
