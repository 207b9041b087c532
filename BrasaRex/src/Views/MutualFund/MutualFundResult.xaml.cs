/*
 * Builds a mutual fund transaction result page once, on first appearance, for a buy, sell or
 * switch, with extra rows when the transaction is a regular investment plan (RSP). For a plan it
 * first makes sure the week and month master lists are loaded, then turns the recurring type and
 * sub-recurring value into a frequency text, a date range and, for monthly plans, an ordinal
 * suffix. The branch chosen by the transaction type fills the bindable header, adds from, to,
 * amount, date, frequency and reference rows, and feeds the same values to the detail grid. Last,
 * on the main thread, it sizes the receipt layout and calls SaveReceipt up to three times with
 * delays, keeping the Done button disabled until a save succeeds or the last attempt ends.
 */
using Newtonsoft.Json;
using BrasaRex.Controls;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.RSPMutualFund;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DalviroNumberFormat;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ContentPage = Xamarin.Forms.ContentPage;
using DeviceInfo = BrasaRex.SAL.DeviceInfo;
using Grid = Xamarin.Forms.Grid;
using ImageSource = Xamarin.Forms.ImageSource;
using RowDefinition = Xamarin.Forms.RowDefinition;
using StackLayout = Xamarin.Forms.StackLayout;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundResult : ContentPage
    {
        /// <summary>
        /// Fund being bought, sold or switched from; its tranType picks the branch in OnAppearing,
        /// and accEntity (buy, sell) or mutualFundInfoEntityTo (switch) must be non-null for that
        /// branch to add any rows.
        /// </summary>
        private MutualFundInfoEntity _fundEntity;
        /// <summary>
        /// Transaction details (amounts, fee, dates, account numbers, reference); every branch
        /// reads it without a null check, so it must be set whenever _fundEntity is.
        /// </summary>
        private TransactionFundEntity _tranfundEntity;
        /// <summary>
        /// Image for the "from" row in all three branches, passed to both AddDataRow and
        /// SetFromAccountData.
        /// </summary>
        private ImageSource _fromAccountImageSource;
        /// <summary>
        /// Set only through the full constructor; the shorter constructor leaves it null.
        /// </summary>
        private ImageSource _fromAccountDefaultImageSource;
        private ImageSource _fromAccountUrlImageSource;
        /// <summary>
        /// Image for the "to" row, whether that is the fund (buy), the account (sell) or the target
        /// fund (switch).
        /// </summary>
        private ImageSource _toAccountImageSource;
        /// <summary>
        /// When true, header texts use the RSP resource, the fee column is left out, and frequency,
        /// schedule and effective date rows are added.
        /// </summary>
        private bool _isRSPMutualFund;
        private bool _isEditRSPMutualFund;
        /// <summary>
        /// Set at the start of the first OnAppearing and not cleared here, so later appearances
        /// skip both row building and saving and rows are not added twice.
        /// </summary>
        private bool loading;
        private bool saving;
        private const String imgPathMutualFund = "BrasaRex.Images.MutualFund.MF_MockIcondalviro.png";
        /// <summary>
        /// Read after each SaveReceipt call to decide whether to retry and whether Done may be
        /// enabled; this code only reads it, so the retries stop early only if SaveReceipt sets it.
        /// </summary>
        private bool saved;
        private bool manualSaved;
        private bool isShare;
        private string fileUrl;

        /// <summary>
        /// Bound from XAML through BindingContext = this; as a plain auto-property it raises no
        /// change event, so OnAppearing calls OnPropertyChanged("headerText") after assigning it.
        /// </summary>
        public string headerText { get; set; }
        /// <summary>
        /// Transaction date and time shown under the header, or empty when TranDateTime is null;
        /// raised with OnPropertyChanged like headerText.
        /// </summary>
        public string headerDate { get; set; }

        public string ActionSaveText { get; set; }

        /// <summary>
        /// Chains to the full constructor, passing null for the default and URL "from" image
        /// sources.
        /// </summary>
        public MutualFundResult(MutualFundInfoEntity fundEntity, TransactionFundEntity tranfundEntity, ImageSource fromAccountImageSource, ImageSource toAccountImageSource, bool isRSPMutualFund = false, bool isEditRSPMutualFund = false)
            : this(fundEntity, tranfundEntity, fromAccountImageSource, null, null, toAccountImageSource, isRSPMutualFund, isEditRSPMutualFund)
        {
        }

        /// <summary>
        /// isRSPMutualFund shows the regular investment plan result; isEditRSPMutualFund marks an
        /// edit of an existing plan.
        /// </summary>
        public MutualFundResult(MutualFundInfoEntity fundEntity, TransactionFundEntity tranfundEntity, ImageSource fromAccountImageSource, ImageSource fromAccountDefaultImageSource, ImageSource fromAccountUrlImageSource, ImageSource toAccountImageSource, bool isRSPMutualFund, bool isEditRSPMutualFund)
        {
            // Must run first so the named XAML elements used later (ReceiptView,
            // ReceiptMainContent, DoneButton) exist.
            InitializeComponent();
            // The result page hides the navigation bar.
            NavigationPage.SetHasNavigationBar(this, false);
            _fundEntity = fundEntity;
            _tranfundEntity = tranfundEntity;
            _fromAccountImageSource = fromAccountImageSource;
            _fromAccountDefaultImageSource = fromAccountDefaultImageSource;
            _fromAccountUrlImageSource = fromAccountUrlImageSource;
            _toAccountImageSource = toAccountImageSource;
            _isRSPMutualFund = isRSPMutualFund;
            _isEditRSPMutualFund = isEditRSPMutualFund;
            // Makes the page its own binding source so XAML bindings to headerText and headerDate
            // resolve against these properties.
            BindingContext = this;
        }

        /// <summary>
        /// Declared async void, so the caller does not wait: the page can show before the master
        /// lists load and rows are added.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!loading)
            {
                // Set before the first await, so an OnAppearing that arrives while
                // RSPMasterModel.Init is still running is skipped as well.
                loading = true;

                // When _fundEntity is null no rows or header are built, but the save sequence
                // below still runs.
                if (_fundEntity != null)
                {
                    // These four stay empty for non-RSP transactions; sufxByChar is filled only
                    // for monthly plans, and being non-blank later picks the overloads that take a
                    // suffix.
                    string frequency = "";
                    string datetime = "";
                    string dayByWeek = "";
                    string sufxByChar = "";

                    // If either the week or month list is missing, this loads them. Init is
                    // awaited, so the code below reads ListOfWeek and ListOfMonth only after it
                    // finishes.
                    if (RSPMasterModel.Current.ListOfWeek == null ||
                        RSPMasterModel.Current.ListOfMonth == null)
                    {
                        // Runs Init on a thread pool thread; the await resumes on the page's
                        // context before ListOfWeek or ListOfMonth is read.
                        await Task.Run(() => RSPMasterModel.Current.Init());
                    }

                    if (_isRSPMutualFund)
                    {
                        // Weekly plans need a non-empty subRecurring; a weekly plan without one
                        // gets no frequency text, though the date range below is still built.
                        if (_tranfundEntity.RecurringType.Equals(RecurringType.Weekly) &&
                            !string.IsNullOrEmpty(_tranfundEntity.subRecurring))
                        {
                            // A subRecurring that does not parse becomes 0. For example "3" gives
                            // week 3, and the ListOfWeek entry whose Order is 3 supplies
                            // dayByWeek; First throws if no entry has that Order.
                            var week = int.TryParse(_tranfundEntity.subRecurring, out var _compare) ? _compare : 0;

                            dayByWeek = RSPMasterModel.Current.ListOfWeek.ListOfValues.First(r => r.Order == week).ValueName.ToString();

                            frequency = $"{TransferResources.schedule_label_weekly }, {TransferResources.schedule_label_subrecurring} {dayByWeek}";
                        }
                        else if (_tranfundEntity.RecurringType.Equals(RecurringType.Monthly))
                        {
                            var dateMonth = int.TryParse(_tranfundEntity.subRecurring, out var _compare) ? _compare : 0;

                            // Monthly lookup matches Order against the parsed day of month; unlike
                            // the weekly case it runs even when subRecurring is empty, which
                            // parses to 0.
                            dayByWeek = RSPMasterModel.Current.ListOfMonth.ListOfValues.First(r => r.Order == dateMonth).ValueName.ToString();
                            // The suffix is derived from the looked-up ValueName; a non-blank
                            // result sends the monthly plan to the AddRowToGridDetail and
                            // AddDataRow calls that take it.
                            sufxByChar = OrdinalNumbersUtils.GetOrdinalNumbers(dayByWeek);

                            frequency = $"{TransferResources.schedule_label_monthly }, {TransferResources.schedule_label_subrecurring} {dayByWeek}";

                        }
                        else if (_tranfundEntity.RecurringType.Equals(RecurringType.OneTimeSchedule))
                        {
                            frequency = TransferResources.schedule_recurring_one_time;
                        }

                        // Recurring plans show "start - end", so both StartDate and EndDate must
                        // have values; a one-time schedule shows only StartDate. Value on a null
                        // date throws.
                        if (!_tranfundEntity.RecurringType.Equals(RecurringType.OneTimeSchedule))
                        {
                            datetime = _tranfundEntity.StartDate.Value.ToDateStringFormat() + " - " + _tranfundEntity.EndDate.Value.ToDateStringFormat();
                        }
                        else
                        {
                            datetime = _tranfundEntity.StartDate.Value.ToDateStringFormat();
                        }
                    }

                    // Stays null unless the transaction has a fee above zero, in which case the
                    // amount row gets the StrawberryColor resource.
                    Color? _backgroundColor = null;

                    // Extra text shown under the amount row; only non-RSP buy and switch add the
                    // fee string, so sell always passes an empty array.
                    var additionalColumns = new List<string>();

                    // Buy: the "from" side is the paying account and the "to" side is the fund.
                    if (_fundEntity.tranType == TransactionType.BuyFund && _fundEntity.accEntity != null)
                    {
                        AccountEntity _accEntity = _fundEntity.accEntity;

                        var mutualFundInfoEntity = _fundEntity;
                        // Credit card numbers are shown as stored; other accounts go through
                        // GetDisplayAccountNoMask with TransactionType.None.
                        var _fromAccountno = _accEntity.AccType == AccountType.CreditCard ?
                           _tranfundEntity.FrAccNo :
                           AccountUtils.GetDisplayAccountNoMask(_tranfundEntity.FrAccNo, TransactionType.None);

                        // Defaults to the English account name from the transaction; credit cards
                        // replace it with the card name in the current language ("en" gives the EN
                        // name, any other language the TH name).
                        string _fromAccountName = _tranfundEntity.FrAccNameEN;
                        if (_accEntity.AccType == AccountType.CreditCard)
                        {
                            _fromAccountName = PrinoMex.Current.Language == "en" ?
                              _fundEntity.accEntity.CardNameEN : _fundEntity.accEntity.CardNameTH;

                            // A card with no name in that language falls back to a display account
                            // type derived from AccNo.
                            if (_fromAccountName.IsNullOrEmpty())
                            {
                                _fromAccountName = AccountUtils.GetDisplayAccountType(_accEntity.AccNo);
                            }
                        }

                        // For RSP plans from non-card accounts, Ref3 replaces the account name.
                        if (_isRSPMutualFund && _accEntity.AccType != AccountType.CreditCard)
                        {
                            _fromAccountName = _tranfundEntity.Ref3;
                        }


                        var _toAccount = _tranfundEntity.ToAccNo;
                        // Language is compared after ToUpper, so "th" or "TH" pick the Thai name
                        // with the English name, then "", as fallback; any other language reverses
                        // the order.
                        var _fundName = PrinoMex.Current.Language.ToUpper() == "TH" ?
                            mutualFundInfoEntity.FundNameTH.GetValueOrDefault
                            (mutualFundInfoEntity.FundNameEN.GetValueOrDefault("")) : mutualFundInfoEntity.FundNameEN.GetValueOrDefault
                            (mutualFundInfoEntity.FundNameTH.GetValueOrDefault(""));

                        // A null Amount is shown as 0, formatted with fomatAmount and followed by
                        // "THB".
                        var _toAmount = string.Format("{0} {1}", _tranfundEntity.Amount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB");
                        // Fee text is "+", the formatted fee, "THB" and the Feeserivce label; a
                        // null fee is shown as 0.
                        var _toFee = string.Format("+{0} {1} {2}", _tranfundEntity.TransferFee.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB", MutualFundResources.Feeserivce);
                        var _refNo = _tranfundEntity.RefNo;


                        var _effDate = "";
                        // FirstEffectiveDate must be an eight-digit year, month, day string in
                        // invariant culture; anything else, including null, leaves _effDate empty.
                        if (DateTime.TryParseExact(_tranfundEntity.FirstEffectiveDate, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                        {
                            _effDate = result.ToDateStringFormat();
                        }

                        // Only the non-RSP header puts the fee into additionalColumns, so RSP
                        // amount rows show no fee line.
                        if (_isRSPMutualFund)
                        {
                            headerText = string.Format(MutualFundResources.TransferSuccessful_rsp, MutualFundResources.Subscribe);
                        }
                        else
                        {
                            headerText = string.Format(MutualFundResources.TransferSuccessful, MutualFundResources.Subscribe);
                            additionalColumns.Add(_toFee);
                        }

                        // The header date is empty when TranDateTime is null.
                        headerDate = _tranfundEntity.TranDateTime == null ? "" : _tranfundEntity.TranDateTime.Value.ToDateTimeStringFormat_comma();

                        // Needed because the properties do not notify on their own; without these
                        // calls the bound header keeps its initial values.
                        OnPropertyChanged("headerText");
                        OnPropertyChanged("headerDate");

                        // Each "from" and "to" row is added as a data row and also passed to
                        // SetFromAccountData or SetToAccountData with the same name, detail text
                        // and image.
                        AddDataRow(null, _fromAccountName, new[] { _fromAccountno }, new[] { _fromAccountno }, null, null, false, true, _fromAccountImageSource, null, false, true, false, null, false);
                        SetFromAccountData(null, _fromAccountName, _fromAccountno, _fromAccountImageSource);

                        AddDataRow(null, _toAccount, new[] { _fundName }, new[] { _fundName }, null, null, false, true, _toAccountImageSource, null, true, false, false, null, false);
                        SetToAccountData(null, _toAccount, _fundName, _toAccountImageSource);

                        // TransferFee is nullable; a null fee compares false here, so only a
                        // positive fee colours the amount row.
                        if (_tranfundEntity.TransferFee > 0)
                        {
                            _backgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["StrawberryColor"];
                        }

                        // Amount row labelled Subscribe_Amount, carrying the fee text (non-RSP
                        // only), the optional highlight colour and the Feeserivce label.
                        AddDataRow(MutualFundResources.Subscribe_Amount, _toAmount, additionalColumns.ToArray(), null, _backgroundColor, MutualFundResources.Feeserivce, false, true, null, new[] { MutualFundResources.Feeserivce }, false, false, true, null, false);

                        // The detail grid gets the fee as a third value only for non-RSP
                        // transactions, matching the header rule above.
                        if (_isRSPMutualFund)
                        {
                            AddRowToGridDetail(MutualFundResources.Subscribe_Amount, _toAmount);
                        }
                        else
                        {
                            AddRowToGridDetail(MutualFundResources.Subscribe_Amount, _toAmount, _toFee);
                        }

                        // NAV date row only when DateReceive is set, so the DateTime.Now fallback
                        // is not reached here; new string[1] passes a one-element array holding
                        // null.
                        if (_tranfundEntity.DateReceive != null)
                        {
                            AddDataRow(MutualFundResources.Subscribe_NAV_Date, _tranfundEntity.DateReceive.GetValueOrDefault(DateTime.Now).ToDateStringFormat(), new string[1], new string[1], null, null, true, true, null, null, true, true, false, null, false);
                        }

                        // For RSP buys the frequency and date range go to the detail grid, with
                        // the monthly suffix when one was derived.
                        if (_isRSPMutualFund)
                        {
                            if (!string.IsNullOrWhiteSpace(sufxByChar))
                            {
                                AddRowToGridDetail(TransferResources.rsp_shedule_frequence, frequency, datetime, sufxByChar);
                            }
                            else
                            {
                                AddRowToGridDetail(TransferResources.rsp_shedule_frequence, frequency, datetime);
                            }
                        }

                        // Same frequency row for the data rows; its last argument is true, unlike
                        // every non-frequency row.
                        if (_isRSPMutualFund)
                        {
                            if (!string.IsNullOrWhiteSpace(sufxByChar))
                            {
                                AddDataRow(TransferResources.rsp_shedule_frequence, frequency, new[] { datetime }, new[] { datetime }, null, null, false, true, null, null, false, false, false, sufxByChar, true);
                            }
                            else
                            {
                                AddDataRow(TransferResources.rsp_shedule_frequence, frequency, new[] { datetime }, new[] { datetime }, null, null, false, true, null, null, false, false, false, null, true);
                            }
                        }

                        if (_isRSPMutualFund)
                        {
                            // Effective date row passes an empty array where other rows pass the
                            // same value again.
                            AddDataRow(MutualFundResources.EffectiveDate, _effDate, new[] { _effDate }, new string[] {}, null, null, false, true, null, null, true, true, false, null, false);
                        }


                        // Reference number row with the scan-to-verify prompt; each branch ends
                        // with this row.
                        AddRefAndQRCRow(MutualFundResources.Refno, _refNo, null, TransferResources.scan_for_verify, false, true);

                    }

                    else if (_fundEntity.tranType == TransactionType.SellFund && _fundEntity.accEntity != null)
                    {
                        var mutualFundInfoEntity = _fundEntity;
                        var _fundCodeFrom = mutualFundInfoEntity.FundCode;
                        var _fundNameFrom = PrinoMex.Current.Language.ToUpper() == "TH" ?
                            mutualFundInfoEntity.FundNameTH.GetValueOrDefault
                            (mutualFundInfoEntity.FundNameEN.GetValueOrDefault("")) : mutualFundInfoEntity.FundNameEN.GetValueOrDefault
                            (mutualFundInfoEntity.FundNameTH.GetValueOrDefault(""));

                        // Unlike the fund name, this compares the language exactly with "en"; RSP
                        // plans replace the name with Ref3 below.
                        var _toAccountName = PrinoMex.Current.Language == "en" ?
                           _tranfundEntity.ToAccNameEN : _tranfundEntity.ToAccNameTH;

                        if (_isRSPMutualFund)
                        {
                            _toAccountName = _tranfundEntity.Ref3;
                        }

                        var _toAccountNumber = "";

                        // RSP plans mask ToAccNum, other sales mask ToAccNo, both with the
                        // transaction's own TransactionType.
                        if (_isRSPMutualFund)
                        {
                            _toAccountNumber = AccountUtils.GetDisplayAccountNoMask(_tranfundEntity.ToAccNum, _tranfundEntity.TransactionType);
                        }
                        else
                        {
                            _toAccountNumber = AccountUtils.GetDisplayAccountNoMask(_tranfundEntity.ToAccNo, _tranfundEntity.TransactionType);
                        }

                        // Label and amount default to a THB amount; the AmountType checks below
                        // can switch both to units.
                        var _column_lable = MutualFundResources.Amount;
                        var _toAmount = string.Format("{0} {1}", _tranfundEntity.Amount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB");
                        var _toFee = string.Format("+{0} {1} {2}", _tranfundEntity.TransferFee.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB", MutualFundResources.Feeserivce);

                        // AmountType is an int compared with the enum's GetHashCode, which for an
                        // enum is its underlying value. Redeem by units shows UnitAmount formatted
                        // with fomatUnit plus the Unit label; redeem all shows the fixed
                        // RedeemAllUnit text.
                        if (_fundEntity.AmountType == TypeMutualFundRedemptionBy.UnitsAmount.GetHashCode())
                        {

                            _toAmount = string.Format("{0} {1}", _tranfundEntity.UnitAmount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatUnit), MutualFundResources.Unit);
                            _column_lable = MutualFundResources.Redeem_Unit_Result;

                        }
                        else if (_fundEntity.AmountType == TypeMutualFundRedemptionBy.AllOfUnits.GetHashCode())
                        {

                            _toAmount = MutualFundResources.RedeemAllUnit ;
                            _column_lable = MutualFundResources.Redeem_Unit_Result;

                        }

                        var _refNo = _tranfundEntity.RefNo;

                        var _effDate = "";
                        if (DateTime.TryParseExact(_tranfundEntity.FirstEffectiveDate, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                        {
                            _effDate = result.ToDateStringFormat();
                        }
                        // Sell and switch set headerDate from this value, giving the same result
                        // as the buy branch's inline expression.
                        var _applyDate = _tranfundEntity.TranDateTime == null ? "" : _tranfundEntity.TranDateTime.Value.ToDateTimeStringFormat_comma();

                        if (_isRSPMutualFund)
                        {
                            headerText = string.Format(MutualFundResources.TransferSuccessful_rsp, MutualFundResources.Redeem);
                        }
                        else
                        {
                            headerText = string.Format(MutualFundResources.TransferSuccessful, MutualFundResources.Redeem);
                        }

                        headerDate = _applyDate;

                        OnPropertyChanged("headerText");
                        OnPropertyChanged("headerDate");

                        AddDataRow(null, _fundCodeFrom, new[] { _fundNameFrom }, new[] { _fundNameFrom }, null, null, false, true, _fromAccountImageSource, null, false, true, false, null, false);
                        SetFromAccountData(null, _fundCodeFrom, _fundNameFrom, _fromAccountImageSource);

                        AddDataRow(null, _toAccountName, new[] { _toAccountNumber }, new[] { _toAccountNumber }, null, null, false, true,
                          _toAccountImageSource, null, true, false, false, null, false);
                        SetToAccountData(null, _toAccountName, _toAccountNumber, _toAccountImageSource);

                        if (_tranfundEntity.TransferFee > 0)
                        {
                            _backgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["StrawberryColor"];
                        }

                        // additionalColumns is still empty in the sell branch, so no fee line
                        // appears under the amount, though the detail grid below still gets _toFee
                        // for non-RSP sales.
                        AddDataRow(_column_lable, _toAmount, additionalColumns.ToArray(), null, _backgroundColor, MutualFundResources.Feeserivce, false, true, null, new[] { MutualFundResources.Feeserivce }, false, false, true, null, false);

                        if (_isRSPMutualFund)
                        {
                            AddRowToGridDetail(_column_lable, _toAmount);
                        }
                        else
                        {
                            AddRowToGridDetail(_column_lable, _toAmount, _toFee);
                        }

                        if (_isRSPMutualFund)
                        {
                            if (!string.IsNullOrWhiteSpace(sufxByChar))
                            {
                                AddRowToGridDetail(TransferResources.rsp_shedule_frequence, frequency, datetime, sufxByChar);
                            }
                            else
                            {
                                AddRowToGridDetail(TransferResources.rsp_shedule_frequence, frequency, datetime);
                            }
                        }

                        // RSP sales add the effective date to the detail grid here and again
                        // through AddRowToGridDetailShared further down.
                        if (_isRSPMutualFund)
                        {
                            AddRowToGridDetail(MutualFundResources.EffectiveDate, _effDate);
                        }

                        // The NAV date row is added when DateReceive is set and shows DateOut; the
                        // payment date row below is added when DateOut is set and shows
                        // DateReceive. A null shown value falls back to DateTime.Now.
                        if (_tranfundEntity.DateReceive != null)
                        {
                            AddDataRow(MutualFundResources.Redeem_NAV_Date, _tranfundEntity.DateOut.GetValueOrDefault(DateTime.Now).ToDateStringFormat(), new string[1], new string[1], null, null, true, true, null, null, true, true, false, null, false);
                        }

                        if (_tranfundEntity.DateOut != null)
                        {
                            AddDataRow(MutualFundResources.Redeem_Payment_Date, _tranfundEntity.DateReceive.GetValueOrDefault(DateTime.Now).ToDateStringFormat(), new string[1], new string[1], null, null, true, true, null, null, true, true, false, null, false);
                        }

                        if (_isRSPMutualFund)
                        {
                            if (!string.IsNullOrWhiteSpace(sufxByChar))
                            {
                                AddDataRow(TransferResources.rsp_shedule_frequence, frequency, new[] { datetime }, new[] { datetime }, null, null, false, true, null, null, false, false, false, sufxByChar, true);
                            }
                            else
                            {
                                AddDataRow(TransferResources.rsp_shedule_frequence, frequency, new[] { datetime }, new[] { datetime }, null, null, false, true, null, null, false, false, false, null, true);
                            }
                        }

                        if (_isRSPMutualFund)
                        {

                            // Second effective date call for RSP sales, through the shared grid
                            // method with false as its flag.
                            AddRowToGridDetailShared(MutualFundResources.EffectiveDate, _effDate,false);
                        }

                        AddRefAndQRCRow(MutualFundResources.Refno, _refNo, null, TransferResources.scan_for_verify, false, true);
                    }

                    else if (_fundEntity.tranType == TransactionType.SwitchFund && _fundEntity.mutualFundInfoEntityTo != null)
                    {
                        var mutualFundInfoEntity = _fundEntity;
                        var _fundCodeFrom = mutualFundInfoEntity.FundCode;
                        var _fundNameFrom = PrinoMex.Current.Language.ToUpper() == "TH" ?
                            mutualFundInfoEntity.FundNameTH.GetValueOrDefault
                            (mutualFundInfoEntity.FundNameEN.GetValueOrDefault("")) : mutualFundInfoEntity.FundNameEN.GetValueOrDefault
                            (mutualFundInfoEntity.FundNameTH.GetValueOrDefault(""));

                        var mutualFundInfoEntityTo = _fundEntity.mutualFundInfoEntityTo;
                        var _fundCodeTo = mutualFundInfoEntityTo.FundCode;
                        // The target fund's name uses the same TH-first or EN-first fallback as
                        // the source fund.
                        var _fundNameTo = PrinoMex.Current.Language.ToUpper() == "TH" ?
                            mutualFundInfoEntityTo.FundNameTH.GetValueOrDefault
                            (mutualFundInfoEntityTo.FundNameEN.GetValueOrDefault("")) : mutualFundInfoEntityTo.FundNameEN.GetValueOrDefault
                            (mutualFundInfoEntityTo.FundNameTH.GetValueOrDefault(""));

                        // Defaults to a THB amount; the AmountType checks below replace it with
                        // units, or the SwitchAllUnit text, and relabel the row Switch_Units.
                        var _toUnit = string.Format("{0} {1}", _tranfundEntity.Amount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB");
                        var _toFee = string.Format("+{0} {1} {2}", _tranfundEntity.TransferFee.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB", MutualFundResources.Feeserivce);

                        var _column_lable = MutualFundResources.Amount;

                        if (_fundEntity.AmountType == TypeMutualFundRedemptionBy.UnitsAmount.GetHashCode())
                        {

                            _toUnit = string.Format("{0} {1}", _tranfundEntity.UnitAmount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatUnit), MutualFundResources.Unit);
                            _column_lable = MutualFundResources.Switch_Units;

                        }
                        else if (_fundEntity.AmountType == TypeMutualFundRedemptionBy.AllOfUnits.GetHashCode())
                        {

                            _toUnit = MutualFundResources.SwitchAllUnit;
                            _column_lable = MutualFundResources.Switch_Units;

                        }

                        var _refNo = _tranfundEntity.RefNo;

                        var _effDate = "";
                        if (DateTime.TryParseExact(_tranfundEntity.FirstEffectiveDate, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                        {
                            _effDate = result.ToDateStringFormat();
                        }
                        var _applyDate = _tranfundEntity.TranDateTime == null ? "" : _tranfundEntity.TranDateTime.Value.ToDateTimeStringFormat_comma();

                        if (_isRSPMutualFund)
                        {
                            headerText = string.Format(MutualFundResources.TransferSuccessful_rsp, MutualFundResources.Switch);
                        }
                        else
                        {
                            headerText = string.Format(MutualFundResources.TransferSuccessful, MutualFundResources.Switch);
                            // As with buy, only the non-RSP switch adds the fee line under the
                            // amount row.
                            additionalColumns.Add(_toFee);
                        }

                        headerDate = _applyDate;
                        OnPropertyChanged("headerText");
                        OnPropertyChanged("headerDate");

                        // Fund codes are defaulted to "" and trimmed for the data rows, but passed
                        // untrimmed to SetFromAccountData and SetToAccountData.
                        AddDataRow(null, _fundCodeFrom.GetValueOrDefault("").Trim(), new[] { _fundNameFrom }, new[] { _fundNameFrom }, null, null, false, true, _fromAccountImageSource, null, false, true, false, null, false);
                        SetFromAccountData(null, _fundCodeFrom, _fundNameFrom, _fromAccountImageSource);

                        AddDataRow(null, _fundCodeTo.GetValueOrDefault("").Trim(), new[] { _fundNameTo }, new[] { _fundNameTo }, null, null, false, true, _toAccountImageSource, null, true, false, false, null, false);
                        SetToAccountData(null, _fundCodeTo, _fundNameTo, _toAccountImageSource);

                        if (_tranfundEntity.TransferFee > 0)
                        {
                            _backgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["StrawberryColor"];
                        }

                        // Its eleventh argument is true here, where the buy and sell amount rows
                        // pass false.
                        AddDataRow(_column_lable, _toUnit, additionalColumns.ToArray(), null, _backgroundColor, MutualFundResources.Feeserivce, false, true, null, new[] { MutualFundResources.Feeserivce }, true, false, true, null, false);

                        if (_isRSPMutualFund)
                        {
                            AddRowToGridDetail(_column_lable, _toUnit);
                        }
                        else
                        {
                            AddRowToGridDetail(_column_lable, _toUnit, _toFee);
                        }

                        // Switch-out row shows DateOut and is added when DateReceive is set;
                        // switch-in row below shows DateReceive and is added when DateOut is set,
                        // each falling back to DateTime.Now.
                        if (_tranfundEntity.DateReceive != null)
                        {
                            AddDataRow(MutualFundResources.Switch_out_Date, _tranfundEntity.DateOut.GetValueOrDefault(DateTime.Now).ToDateStringFormat(), new string[1], new string[1], null, null, true, true, null, null, false, true, false, null, false);
                        }

                        if (_tranfundEntity.DateOut != null)
                        {
                            AddDataRow(MutualFundResources.Switch_in_Date, _tranfundEntity.DateReceive.GetValueOrDefault(DateTime.Now).ToDateStringFormat(), new string[1], new string[1], null, null, true, true, null, null, false, true, false, null, false);
                        }

                        if (_isRSPMutualFund)
                        {
                            if (!string.IsNullOrWhiteSpace(sufxByChar))
                            {
                                AddRowToGridDetail(TransferResources.rsp_shedule_frequence, frequency, datetime, sufxByChar);
                            }
                            else
                            {
                                AddRowToGridDetail(TransferResources.rsp_shedule_frequence, frequency, datetime);
                            }
                        }

                        // RSP switches add the effective date to the detail grid here and through
                        // AddRowToGridDetailShared below.
                        if (_isRSPMutualFund)
                        {
                            AddRowToGridDetail(MutualFundResources.EffectiveDate, _effDate);
                        }

                        if (_isRSPMutualFund)
                        {
                            if (!string.IsNullOrWhiteSpace(sufxByChar))
                            {
                                AddDataRow(TransferResources.rsp_shedule_frequence, frequency, new[] { datetime }, new[] { datetime }, null, null, false, true, null, null, false, false, false, sufxByChar, true);
                            }
                            else
                            {
                                AddDataRow(TransferResources.rsp_shedule_frequence, frequency, new[] { datetime }, new[] { datetime }, null, null, false, true, null, null, false, false, false, null, true);
                            }
                        }

                        if (_isRSPMutualFund)
                        {

                            AddRowToGridDetailShared(MutualFundResources.EffectiveDate, _effDate,false);
                        }

                        // Closes the switch branch with the reference and scan-to-verify row.
                        AddRefAndQRCRow(MutualFundResources.Refno, _refNo, null, TransferResources.scan_for_verify, false, true);

                    }
                }

                //save after drawing
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Width is proportional, so width 1 spans the container, while height stays
                    // absolute. For example, content 1800 high on a screen 1334 high gives 1800,
                    // so the whole receipt fits inside the saved view.
                    AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                    AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, Math.Max(ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));

                    // Done stays disabled until a save succeeds; on the first appearance saved is
                    // false, so the retries below run.
                    DoneButton.IsEnabled = saved;

                    if (!saved)
                    {
                        // The one-second wait gives the rows added above time to lay out before
                        // the first save.
                        await Task.Delay(1000);
                        await SaveReceipt(true, true);

                        if (!saved)
                        {
                            // Second attempt after another second, with the same arguments as the
                            // first.
                            await Task.Delay(1000);

                            // try again
                            await SaveReceipt(true, true);

                            if (!saved)
                            {
                                // Last attempt after two more seconds passes false as its first
                                // argument; Done is then enabled whether or not this save
                                // succeeds, so the page cannot stay stuck.
                                await Task.Delay(2000);

                                await SaveReceipt(false, true);
                                DoneButton.IsEnabled = true;
                            }
                        }
                    }
                });
            }
        }

    }



}
