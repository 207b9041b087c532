/*
 * Holds one currency exchange rate row: identifiers, date and period, currency and country text, a
 * flag image path, several buy and sell rates as decimals, a rate mark, note flag and RateDenom,
 * plus pre-formatted string copies and two font sizes for layout. Apart from CurrencyDetail, each
 * property passes its private field through unchanged.
 */
using System;

namespace BrasaRex.DTO
{
    public class ExchangeRateEntity : BaseEntity
    {
        private int _xrateID;
        private DateTime _xrateDate;
        private int _xratePeriod;

        private string _currencyCode;
        private string _currencyDetail;
        private string _countryName;
        private string _flagImagePath;
        private decimal _xrateBuy;
        private decimal _xrateSell;
        private decimal _xrateBuySight;

        private decimal _xrateBuyTT;
        private decimal _xrateSell2;

        private string _rateMark;
        private bool? _flagNote;

        private int _rateDenom;

        /// <summary>
        /// These string copies of the date and rates are independent of XrateDate, XrateBuy and
        /// XrateSell; nothing here formats them or keeps them in step.
        /// </summary>
        private string _xrateDateCustom;
        private string _xrateBuyCustom;
        private string _xRateSellCustom;

        public int XrateID
        {
            get { return _xrateID; }
            set { _xrateID = value; }
        }

        public DateTime XrateDate
        {
            get { return _xrateDate; }
            set { _xrateDate = value; }
        }

        public string XrateDateCustom
        {
            get { return _xrateDateCustom; }
            set { _xrateDateCustom = value; }
        }

        public int XratePeriod
        {
            get { return _xratePeriod; }
            set { _xratePeriod = value; }
        }

        public string CurrencyDetail
        {
            // Trims on every read while storing the raw value, e.g. "  US Dollar " is kept as set
            // but read as "US Dollar". Reading it before any value is set throws
            // NullReferenceException, since Trim is called on a null field.
            get { return _currencyDetail.Trim(); }
            set { _currencyDetail = value; }
        }

        public string CurrencyCode
        {
            get { return _currencyCode; }
            set { _currencyCode = value; }
        }

        public string CountryName
        {
            get { return _countryName; }
            set { _countryName = value; }
        }

        public string FlagImagePath
        {
            get { return _flagImagePath; }
            set { _flagImagePath = value; }
        }

        public decimal XrateBuy
        {
            get { return _xrateBuy; }
            set { _xrateBuy = value; }
        }

        public string XRateBuyCustom
        {
            get { return _xrateBuyCustom; }
            set { _xrateBuyCustom = value; }
        }

        public decimal XrateSell
        {
            get { return _xrateSell; }
            set { _xrateSell = value; }
        }

        public string XRateSellCustom
        {
            get { return _xRateSellCustom; }
            set { _xRateSellCustom = value; }
        }

        public decimal XrateBuySight
        {
            get { return _xrateBuySight; }
            set { _xrateBuySight = value; }
        }

        public decimal XrateBuyTT
        {
            get { return _xrateBuyTT; }
            set { _xrateBuyTT = value; }
        }

        public decimal XrateSell2
        {
            get { return _xrateSell2; }
            set { _xrateSell2 = value; }
        }

        public string RateMark
        {
            get { return _rateMark; }
            set { _rateMark = value; }
        }

        /// <summary>
        /// Nullable, so a missing note flag stays null rather than false.
        /// </summary>
        public bool? FlagNote
        {
            get { return _flagNote; }
            set { _flagNote = value; }
        }

        public int RateDenom
        {
            get { return _rateDenom; }
            set { _rateDenom = value; }
        }

        /// <summary>
        /// Both font sizes are auto-properties that stay 0 until set.
        /// </summary>
        public double CurrencyDetailFontSize { get; set; }

        public double BuySellNumberFontSize { get; set; }


    }
}
