/*
 * Holds one row of a fund statement as raw strings plus display forms derived from them. Amount,
 * UnitPrice, UnitIncDec, UnitBal and PortFolioVal turn an empty string into null on read, and the
 * *Format properties parse the raw value with decimal.Parse and hand it to ExtentionStaticClass
 * for display. StatementDateFormat renders StatementDate as day/month/year in a culture chosen by
 * PrinoMex.Current.Language. The visibility flags and TempID are plain settable state for the
 * view.
 */
using System;
using Newtonsoft.Json;
using System.Globalization;
using BrasaRex.Utils;
using BrasaRex.SAL;

namespace BrasaRex.DTO
{
    public class MutualFundStatementEntity : BaseEntity
    {
        #region variable
        private string _mfAccountNo;
        private string _mne;
        private string _mneCode;
        private string _fundCode;
        private string _fundGroupCode;
        private string _fundName;
        private string _fundNameEN;
        private string _fundNameTH;
        private string _amount;
        private string _unitPrice;
        private string _unitIncDec;
        private string _unitBal;
        private string _portFolioVal;
        private DateTime? _statementDate;
        private string _allotSeq;
        private bool _isVisible;
        private bool _isVisibleLine;
        private int _TempID;
        private string _statusFlag;

        /// <summary>
        /// These ID strings are stored as given; IDStatementDateFormat, IDUnitPriceFormat and
        /// IDAmountFormat are not computed from the properties with similar names.
        /// </summary>
        private string _idGroupHeader;
        private string _idStatementDateFormat;
        private string _idUnitPriceFormat;
        private string _idAmountFormat;


        #endregion
        #region Properties

        public string IDGroupHeader
        {
            get { return _idGroupHeader; }
            set { _idGroupHeader = value; }
        }
        public string IDStatementDateFormat
        {
            get { return _idStatementDateFormat; }
            set { _idStatementDateFormat = value; }
        }
        public string IDUnitPriceFormat
        {
            get { return _idUnitPriceFormat; }
            set { _idUnitPriceFormat = value; }
        }
        public string IDAmountFormat
        {
            get { return _idAmountFormat; }
            set { _idAmountFormat = value; }
        }

        public string MfAccountNo
        {
            get { return _mfAccountNo; }
            set { _mfAccountNo = value; }
        }

        public string FundCode
        {
            get { return _fundCode; }
            set { _fundCode = value; }
        }

        public string FundGroupCode
        {
            get { return _fundGroupCode; }
            set { _fundGroupCode = value; }
        }

        public string FundName
        {
            get { return _fundName; }
            set { _fundName = value; }
        }

        public string FundNameTH
        {
            get { return _fundNameTH; }
            set { _fundNameTH = value; }
        }

        public string FundNameEN
        {
            get { return _fundNameEN; }
            set { _fundNameEN = value; }
        }

        public string MNE
        {
            get { return _mne; }
            set { _mne = value; }
        }

        public string MNECode
        {
            get { return _mneCode; }
            set { _mneCode = value; }
        }
        public string StatusFlag
        {
            get { return _statusFlag; }
            set { _statusFlag = value; }
        }
        /// <summary>
        /// The getter maps both null and an empty string to null, so callers see a single "no
        /// value" case. Example: setting "" and reading gives null, while " " is returned
        /// unchanged.
        /// </summary>
        public string Amount
        {
            get { if (!string.IsNullOrEmpty(_amount)) return _amount; else return null; }
            set { _amount = value; }
        }

        public string UnitPrice
        {
            get { if (!string.IsNullOrEmpty(_unitPrice)) return _unitPrice; else return null; }
            set { _unitPrice = value; }
        }


        /// <summary>
        /// Returns "" when ExtentionStaticClass.IsNullOrEmpty accepts UnitPrice; otherwise it
        /// parses the value with decimal.Parse in the current culture and passes it to
        /// ToDisplayUnit. A value that gets past the check but is not a number makes decimal.Parse
        /// throw FormatException on read.
        /// </summary>
        public string UnitPriceFormat
        {
            get
            {
                if (ExtentionStaticClass.IsNullOrEmpty(UnitPrice))
                {

                    return "";
                }
                else
                {
                    return ExtentionStaticClass.ToDisplayUnit(decimal.Parse(UnitPrice));
                }
            }           
        }


        /// <summary>
        /// Same shape as UnitPriceFormat, but the parsed Amount goes to ToDisplayAmount instead of
        /// ToDisplayUnit.
        /// </summary>
        public string AmountFormat
        {
            get
            {
                if (ExtentionStaticClass.IsNullOrEmpty(Amount))
                {

                    return "";
                }
                else
                {
                    return ExtentionStaticClass.ToDisplayAmount(decimal.Parse(Amount));
                }

            }
        }

        public string UnitIncDec
        {
            get { if (!string.IsNullOrEmpty(_unitIncDec)) return _unitIncDec; else return null; }
            set { _unitIncDec = value; }
        }

        /// <summary>
        /// Same shape again for the unit change, formatted with ToDisplayUnit like the unit price.
        /// </summary>
        public string UnitIncDecFormat
        {
            get
            {
                if (ExtentionStaticClass.IsNullOrEmpty(UnitIncDec))
                {
                    return "";
                }
                else
                {
                    return ExtentionStaticClass.ToDisplayUnit(decimal.Parse(UnitIncDec));
                }
            }
        }
        public string UnitBal
        {
            get { if (!string.IsNullOrEmpty(_unitBal)) return _unitBal; else return null; }
            set { _unitBal = value; }
        }

        public string PortFolioVal
        {
            get { if (!string.IsNullOrEmpty(_portFolioVal)) return _portFolioVal; else return null; }
            set { _portFolioVal = value; }
        }
        /// <summary>
        /// Two format providers built per instance, for en-AU and the neutral Thai culture, both
        /// with useUserOverride set to true.
        /// </summary>
        IFormatProvider theCultureInfo = new CultureInfo("en-AU", true);
        IFormatProvider theCultureInfoTH = new CultureInfo("th", true);
        public DateTime? StatementDate
        {
            get { return _statementDate; }
            set { _statementDate = value; }
        }

        /// <summary>
        /// Reads StatementDate.Value, so StatementDate must be set first; on null it throws
        /// InvalidOperationException. The pattern dd/MM/yyyy fixes the order of day, month and
        /// year, and the chosen culture's calendar supplies the values: "th" uses the Thai culture,
        /// and every other language, including "en" and null, uses en-AU.
        /// </summary>
        public string StatementDateFormat
        {
            get
            {
                return (PrinoMex.Current.Language == "th") ? this.StatementDate.Value.ToString("dd/MM/yyyy",theCultureInfoTH) : this.StatementDate.Value.ToString("dd/MM/yyyy" ,theCultureInfo);
            }

        }

        /// <summary>
        /// A separate string that is not kept in step with StatementDate or StatementDateFormat.
        /// </summary>
        public string StatementDateString { get; set; }
        public string AllotSeq
        {
            get { return _allotSeq; }
            set { _allotSeq = value; }
        }

        /// <summary>
        /// IsVisible, IsVisibleLine and TempID are plain state with no link to the data fields;
        /// they default to false, false and 0.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public bool IsVisibleLine
        {
            get { return _isVisibleLine; }
            set { _isVisibleLine = value; }
        }
        public int TempID
        {
            get { return _TempID; }
            set { _TempID = value; }
        }

        #endregion


    }
}
