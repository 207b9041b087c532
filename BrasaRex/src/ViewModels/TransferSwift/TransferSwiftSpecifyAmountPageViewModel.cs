/*
 * Backs the amount step of a SWIFT transfer by turning country, currency, vostro bank and
 * bank-charge lists into bindable collections, fetching rates from PrinoMex.Current.Connection,
 * and computing fees and totals into the shared Info entity. The rate fetches fill a set of
 * private fee fields that the Calculate methods then read, so a rate must be fetched before its
 * fees are computed. GetExchangeRate has to come before GetChargeRate when the charge is not in
 * THB, because that path multiplies by the loaded exchange rate. For THB transfers,
 * CheckIsLaosOrVostro chooses the Laos or vostro rate request and then runs the whole calculation
 * chain in order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TransferSwift
{
    public class TransferSwiftSpecifyAmountPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Becomes true after the first charge-type selection. From then on, a selection made while
        /// IsEnabled is false, such as during an exchange-rate fetch, is ignored.
        /// </summary>
        private bool isDefautLoaded;
        #region Variables
        private const int LISTVIEW_HEADER_HEIGHT = 18;
        private const int LISTVIEW_ROW_HEIGHT = 42;
        private const int LISTVIEW_REMARK_HEIGHT = 31;
        /// <summary>
        /// Label heights scale by 1.1 under enlarged fonts: 13 becomes 14.3, 17 becomes 18.7 and 11
        /// becomes 12.1. These values feed the list height computed in PrepareBankChargeType.
        /// </summary>
        private double listViewHeaderLabelHeight => PrinoMex.Current.EnlargeFont ? 14.3 : 13;
        private double listViewRowLabelHeight => PrinoMex.Current.EnlargeFont ? 18.7 : 17;
        private double listViewRemarkLabelHeight => PrinoMex.Current.EnlargeFont ? 12.1 : 11;

        private double _bankChargeTypeHeight;
        public double BankChargeTypeHeight
        {
            get { return _bankChargeTypeHeight; }
            set
            {
                _bankChargeTypeHeight = value;
                OnPropertyChanged(nameof(BankChargeTypeHeight));
            }
        }

        private ImageSource _searchIcon;
        public ImageSource SearchIcon
        {
            get { return _searchIcon; }
            set
            {
                _searchIcon = value;
                OnPropertyChanged(nameof(SearchIcon));
            }
        }

        private string _ccyAmountLbl;
        public string CcyAmountLbl
        {
            get { return _ccyAmountLbl; }
            set
            {
                _ccyAmountLbl = value;
                OnPropertyChanged(nameof(CcyAmountLbl));
            }
        }
        private string _thbAmountLbl;
        public string THBAmountLbl
        {
            get { return _thbAmountLbl; }
            set
            {
                _thbAmountLbl = value;
                OnPropertyChanged(nameof(THBAmountLbl));
            }
        }

        private string _rateLabel;
        public string RateLabel
        {
            get { return _rateLabel; }
            set
            {
                _rateLabel = value;
                OnPropertyChanged(nameof(RateLabel));
            }
        }

        /// <summary>
        /// Plain property with no change notification. A blank value zeroes every fee for a THB
        /// transfer outside VTE, and the value "Others" makes CheckIsLaosOrVostro request a
        /// non-vostro rate.
        /// </summary>
        public string VostroBankLabel { get; set; }

        private string _toBankName;
        public string ToBankName
        {
            get { return _toBankName; }
            set
            {
                _toBankName = value;
                OnPropertyChanged(nameof(ToBankName));
            }
        }

        private bool _rateIsVisible;
        public bool RateIsVisible
        {
            get { return _rateIsVisible; }
            set
            {
                _rateIsVisible = value;
                OnPropertyChanged(nameof(RateIsVisible));
            }
        }

        private bool _commissionInLieuOfExchangeIsVisible;
        public bool CommissionInLieuOfExchangeIsVisible
        {
            get { return _commissionInLieuOfExchangeIsVisible; }
            set
            {
                _commissionInLieuOfExchangeIsVisible = value;
                OnPropertyChanged(nameof(CommissionInLieuOfExchangeIsVisible));
            }
        }

        private bool _bahtnetFeeIsVisible;
        public bool BahtnetFeeIsVisible
        {
            get { return _bahtnetFeeIsVisible; }
            set
            {
                _bahtnetFeeIsVisible = value;
                OnPropertyChanged(nameof(BahtnetFeeIsVisible));
            }
        }

        private bool _foreignBankChargesIsVisible = true;
        public bool ForeignBankChargesIsVisible
        {
            get { return _foreignBankChargesIsVisible; }
            set
            {
                _foreignBankChargesIsVisible = value;
                OnPropertyChanged(nameof(ForeignBankChargesIsVisible));
            }
        }

        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// The exchange-rate, charge-rate and validation results keep whatever the connection
        /// returned, error responses included, so a caller can inspect them after a method returns
        /// false.
        /// </summary>
        private ExchangeRateSwiftEntity _exchangeRate;
        public ExchangeRateSwiftEntity ExchangeRate => _exchangeRate;

        private ChargeRateSwiftEntity _chargeRate;
        public ChargeRateSwiftEntity ChargeRate => _chargeRate;

        /// <summary>
        /// LaosChargeRate changes only on a non-error response. LaosError holds the failed response
        /// and is cleared at the start of each Laos request.
        /// </summary>
        private LaosChargeRateSwiftEntity _laosChargeRate;
        public LaosChargeRateSwiftEntity LaosChargeRate => _laosChargeRate;

        private BaseEntity _laosError;
        public BaseEntity LaosError => _laosError;

        private ValidateTransferResponseEntity _validate;
        public ValidateTransferResponseEntity Validate => _validate;

        private BankChargeTypeSwiftEntity _chargeType;
        /// <summary>
        /// Setting ChargeType raises no change notification. BankChargeType_Selected is the path
        /// that sets it and mirrors it into Info.
        /// </summary>
        public BankChargeTypeSwiftEntity ChargeType
        {
            get { return _chargeType; }
            set { _chargeType = value; }
        }

        private List<CountrySwiftEntity> _countries;
        public List<CountrySwiftEntity> Countries
        {
            get { return _countries; }
            set
            {
                _countries = value;
                OnPropertyChanged(nameof(Countries));
            }
        }

        private List<PickerChoice> _currencies;
        public List<PickerChoice> Currencies
        {
            get { return _currencies; }
            set
            {
                _currencies = value;
                OnPropertyChanged(nameof(Currencies));
            }
        }


        private List<VostroBankEntity> _vostroBanks;
        public List<VostroBankEntity> VostroBanks
        {
            get { return _vostroBanks; }
            set
            {
                _vostroBanks = value;
                OnPropertyChanged(nameof(VostroBanks));
            }
        }

        private ObservableCollection<BankChargeTypeSwiftEntity> _bankChargeTypes;
        public ObservableCollection<BankChargeTypeSwiftEntity> BankChargeTypes
        {
            get { return _bankChargeTypes; }
            set
            {
                _bankChargeTypes = value;
                OnPropertyChanged(nameof(BankChargeTypes));
            }
        }

        private TransferSwiftInfoEntity _info;
        public TransferSwiftInfoEntity Info
        {
            get { return _info; }
            set
            {
                _info = value;
                OnPropertyChanged(nameof(Info));
            }
        }
        #endregion

        /// <summary>
        /// When a favorite is given, Info is that same object, so edits made here change it, and
        /// ToBankName is copied from it. Otherwise a fresh entity is used.
        /// </summary>
        public TransferSwiftSpecifyAmountPageViewModel(ListCountrySwift countries, ListCurrencySwift currencies, ListVostroBank vostroBanks, ListBankChargeTypeSwift bankChargeTypes, TransferSwiftInfoEntity favoriteInfo = null)
        {
            // The supplied list is mutated: an "Others" entry with ID 999 is appended before
            // preparation, matching the fallback that GetVostroBankByName builds. Passing the same
            // list to a second view model adds a second such entry.
            vostroBanks.VostroBanks.Add(new VostroBankEntity
            {
                VostroBankName = "Others",
                VostroBankID = 999,
            });
            IsEnabled = true;
            PrepareCountry(countries);
            PrepareCurrency(currencies);
            PrepareVostroBank(vostroBanks);
            PrepareBankChargeType(bankChargeTypes);
            SearchIcon = ImageSource.FromResource("BrasaRex.Images.TransferSwift.swift_search.png");
            if (favoriteInfo != null)
            {
                Info = favoriteInfo;
                ToBankName = Info.ToBankName;
            }
            else
            {
                Info = new TransferSwiftInfoEntity();
            }
        }

        public void PrepareCountry(ListCountrySwift countries)
        {
            foreach (var country in countries.Countries)
            {
                // Countries without a flag path get the bundled default image. Others load from
                // the path as a URI, cached for six hours. A non-empty path that is not an
                // absolute URI makes the Uri constructor throw.
                if (country.FlagImagePath.IsNullOrEmptyOrWhiteSpace())
                {
                    country.FlagImage = ImageSource.FromResource("BrasaRex.Images.TA.defualt_Country.png");
                }
                else
                {
                    country.FlagImage = new UriImageSource
                    {
                        Uri = new Uri(country.FlagImagePath),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(6, 0, 0)
                    };
                }
                // Any name containing "U.S.A." is replaced whole, so "U.S.A. (NEW YORK)" also
                // becomes "UNITED STATES".
                if (country.CountryName.Contains("U.S.A."))
                {
                    country.CountryName = "UNITED STATES";
                }
            }
            Countries = countries.Countries;
        }

        public void PrepareCurrency(ListCurrencySwift currencies)
        {
            // Each currency code serves as the English label, the Thai label and the value. List
            // order is kept, and GetCurrencyIndexByCurrencyCode relies on it for picker indexes.
            Currencies = currencies.Currencies.Select(currency => new PickerChoice
            {
                LabelEN = currency.CurrencyCode,
                LabelTH = currency.CurrencyCode,
                Value = currency.CurrencyCode
            }).ToList();
        }

        public void PrepareVostroBank(ListVostroBank vostroBanks)
        {
            VostroBanks = vostroBanks.VostroBanks;
        }

        public void PrepareBankChargeType(ListBankChargeTypeSwift bankChargeTypes)
        {
            // The collection is rebuilt from scratch, so calling this again replaces the options
            // rather than appending to them.
            BankChargeTypes = new ObservableCollection<BankChargeTypeSwiftEntity>();
            foreach (var bankChargeType in bankChargeTypes.BankChargeTypes)
            {
                // Display names follow the app language: "th" gives the Thai name, and any other
                // value gives the English one.
                if (PrinoMex.Current.Language == "th")
                {
                    bankChargeType.DisplayName = bankChargeType.NameTH;
                }
                else
                {
                    bankChargeType.DisplayName = bankChargeType.NameEN;
                }
                // Each item's command routes a tap back to BankChargeType_Selected on this view
                // model.
                bankChargeType.Selected = new Command<BankChargeTypeSwiftEntity>(x => BankChargeType_Selected(x));
                // The Charge option gets a remark and a top-only margin of 24. Every other option
                // gets 16 above and below.
                if (bankChargeType.ID == (int)BankChargeTypeID.Charge)
                {
                    bankChargeType.TopRowMargin = new Thickness(0, 24, 15, 0);
                    bankChargeType.HasRemark = true;
                    bankChargeType.Remark = BrasaRex.Resources.TransferSwiftResources.swift_charge_our_remark;
                }
                else
                {
                    bankChargeType.TopRowMargin = new Thickness(0, 16, 15, 16);
                }
                BankChargeTypes.Add(bankChargeType);
            }
            // Fixed list height: the row count times (row + row label), plus header, header label,
            // remark and remark label. With two types and normal fonts: 2 × (42 + 17) + 18 + 13 +
            // 31 + 11 = 191.
            BankChargeTypeHeight = BankChargeTypes.Count() * (LISTVIEW_ROW_HEIGHT + listViewRowLabelHeight) + LISTVIEW_HEADER_HEIGHT + listViewHeaderLabelHeight + LISTVIEW_REMARK_HEIGHT + listViewRemarkLabelHeight;
        }

        /// <summary>
        /// Resets the amounts and labels in Info and drops the charge rate. It keeps the private
        /// fee fields, so later calculations use the previous rate's fees until another rate is
        /// fetched.
        /// </summary>
        public void ClearData()
        {
            Info.Rate = 0;
            Info.TotalAmountWithoutFee = 0;
            Info.TotalAmountWithoutFeeCCY = 0;
            Info.Commission = 0;
            Info.CommissionInLieuOfExchange = 0;
            Info.BahtnetFee = null;
            Info.ForeignBankCharges = 0;
            Info.TotalAmount = 0;
            CcyAmountLbl = string.Format("0.00");
            THBAmountLbl = string.Format("0.00");
            _chargeRate = null;
            BahtnetFeeIsVisible = false;
        }

        /// <summary>
        /// Returns false when the connection gives null or an error. The finally block restores the
        /// indicator and IsEnabled even when the call throws, and the exception still propagates.
        /// </summary>
        public async Task<bool> GetExchangeRate(string currencyCode)
        {
            try
            {
                IsIndicatorRunning = true;
                IsEnabled = false;
                _exchangeRate = await PrinoMex.Current.Connection.GetExchangeRateSwift(currencyCode);
                if (_exchangeRate != null && !_exchangeRate.IsError())
                {
                    Info.Rate = _exchangeRate.XrateSell2DivRateDenom;
                    // The rate's decimal places come from its culture-formatted string split on
                    // '.', with at least five shown. For example, 35.1234 has four, so the format
                    // becomes N5 and shows 35.12340, while 0.000123456 keeps N9. If the current
                    // culture's separator is not '.', the split yields one part and five places
                    // are used.
                    string[] decimalPlaces = Info.Rate.ToString().Split('.');
                    int length = decimalPlaces.Length > 1 ? decimalPlaces[1].Length : 0;
                    string formatRate = "{0:N" + (length < 5 ? 5 : length) + "}";
                    // A rate of exactly 1 hides the rate row and clears its label. Any other rate
                    // is shown as one unit of the currency against the formatted rate.
                    if (_exchangeRate.XrateSell2DivRateDenom == 1)
                    {
                        RateIsVisible = false;
                        RateLabel = string.Empty;
                    }
                    else
                    {
                        RateIsVisible = true;
                        RateLabel = string.Format(BrasaRex.Resources.TransferSwiftResources.swift_transfer_rate, 1, currencyCode, string.Format(formatRate, _exchangeRate.XrateSell2DivRateDenom));
                    }
                    return true;
                }
                return false;
            }
            finally
            {
                IsIndicatorRunning = false;
                IsEnabled = true;
            }
        }

        /// <summary>
        /// Fee inputs shared between the rate fetches and the Calculate methods. They keep their
        /// values between calls, and a fetch that lacks a value leaves the old one in place.
        /// </summary>
        private decimal transferFee;
        private decimal minimumForeignFee;
        private decimal percentForeignFee;
        private decimal minimumCommissionFee;
        private decimal percentCommissionFee;
        private decimal? bahtNetFee;

        /// <summary>
        /// Needs _exchangeRate already loaded when the charge is common and not in THB, because the
        /// foreign-fee minimum is then converted to THB: a minimum of 20 at rate 35 gives 700. The
        /// commission percent, commission minimum and BahtNet fee are not touched here.
        /// </summary>
        public async Task<bool> GetChargeRate(string currencyCode)
        {
            _chargeRate = await PrinoMex.Current.Connection.GetChargeRateSwift(currencyCode);
            if (_chargeRate != null && !_chargeRate.IsError())
            {
                if (_chargeRate.IsCommonBankCharge)
                {
                    if (_chargeRate.CommissionCharge.HasValue)
                    {
                        transferFee = _chargeRate.CommissionCharge.Value;
                    }
                    if (_chargeRate.ForeignBankChargeByPercent.HasValue)
                    {
                        percentForeignFee = _chargeRate.ForeignBankChargeByPercent.Value;
                    }
                    if (!_chargeRate.IsChargeTHB)
                    {
                        if (_chargeRate.ForeignBankChargeMinimum.HasValue)
                        {
                            minimumForeignFee = _chargeRate.ForeignBankChargeMinimum.Value * _exchangeRate.XrateSell2DivRateDenom;
                        }
                    }
                    else
                    {
                        if (_chargeRate.ForeignBankChargeMinimum.HasValue)
                        {
                            minimumForeignFee = _chargeRate.ForeignBankChargeMinimum.Value;
                        }
                    }
                }
                else
                {
                    // In the non-common layout, the percent and minimum come from the
                    // common-charge fields and are used as THB amounts without conversion.
                    if (_chargeRate.CommissionCharge.HasValue)
                    {
                        transferFee = _chargeRate.CommissionCharge.Value;
                    }
                    if (_chargeRate.CommonBankChargeRatePercent.HasValue)
                    {
                        percentForeignFee = _chargeRate.CommonBankChargeRatePercent.Value;
                    }
                    if (_chargeRate.CommonBankChargeRate.HasValue)
                    {
                        minimumForeignFee = _chargeRate.CommonBankChargeRate.Value;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// The request carries the current THB amount in Info, so it reflects whatever
        /// CalculateTHBAmount last stored.
        /// </summary>
        public async Task<bool> GetLaosChargeRate(bool isLaos, bool isVostro)
        {
            _laosError = null;
            var request = new LaosChargeRateSwiftRequestEntity
            {
                AmountTransfer = Info.TotalAmountWithoutFee,
                IsLaos = isLaos,
                IsVostro = isVostro
            };
            var response = await PrinoMex.Current.Connection.GetLaosChargeRateSwift(request);
            if (response != null && !response.IsError())
            {
                _laosChargeRate = response.FirstValue;
                if (_laosChargeRate != null)
                {
                    transferFee = _laosChargeRate.CommissionCharge;
                    minimumForeignFee = _laosChargeRate.ForeignBankCharge;
                    // The percent is forced to 0, so CalculateForeignFee then charges the flat
                    // ForeignBankCharge whenever that charge is above zero. Missing commission
                    // values become 0, and BahtnetFeeIsVisible follows whether a BahtNet fee came
                    // back.
                    percentForeignFee = 0;
                    minimumCommissionFee = _laosChargeRate.MinimumCommissionExchange.HasValue ? _laosChargeRate.MinimumCommissionExchange.Value : 0;
                    percentCommissionFee = _laosChargeRate.CommissionExchangeRateByPercent.HasValue ? _laosChargeRate.CommissionExchangeRateByPercent.Value : 0;
                    bahtNetFee = _laosChargeRate.BahtNetFee;
                    BahtnetFeeIsVisible = bahtNetFee.HasValue;
                }
                // A successful response with no first value still returns true and leaves the fee
                // fields unchanged.
                return true;
            }
            _laosError = response;
            return false;
        }

        public async Task<bool> ValidateTransfer()
        {
            // Info.BankChargeType must be set before this call, since its ID goes into the
            // request.
            var request = new ValidateTransferRequestEntity
            {
                CurrencyCode = Info.CCY,
                Amount = Info.TotalAmountWithoutFeeCCY,
                BankChargeType = Info.BankChargeType.ID,
            };

            _validate = await PrinoMex.Current.Connection.ValidateTransfer(request);
            if (_validate != null && !_validate.IsError())
            {
                // The middle name is included only when it is not blank: First Middle Last,
                // otherwise First Last.
                var sender = _validate.MiddleName.IsNullOrEmptyOrWhiteSpace() ? $"{_validate.FirstName} {_validate.LastName}" : $"{_validate.FirstName} {_validate.MiddleName} {_validate.LastName}";
                // Sender fields are filled only when blank, so values already on Info, such as
                // those from a favorite, stay. The e-mail and SWIFT address are trimmed.
                Info.SenderName = Info.SenderName.IsNullOrEmptyOrWhiteSpace() ? sender : Info.SenderName;
                Info.SenderEmail = Info.SenderEmail.IsNullOrEmptyOrWhiteSpace() ? _validate.Email.Trim() : Info.SenderEmail;
                Info.SenderAddress = Info.SenderAddress.IsNullOrEmptyOrWhiteSpace() ? _validate.SwiftAddress.Trim() : Info.SenderAddress;
                return true;
            }
            return false;
        }

        public async Task<ListTransferObjectSwift> GetTransferObjectList()
        {
            return await PrinoMex.Current.Connection.GetTransferObject("SWIFT");
        }

        public void CalculateTHBAmount()
        {
            // A failed parse leaves 0, so an empty or non-numeric label zeroes both amounts.
            // Parsing accepts group separators under the current culture: "1,000" at rate 35.5
            // gives 35,500.00.
            decimal.TryParse(_ccyAmountLbl, out decimal ccyAmount);
            Info.TotalAmountWithoutFeeCCY = ccyAmount;
            Info.TotalAmountWithoutFee = ccyAmount * Info.Rate;
            THBAmountLbl = string.Format("{0:N2}", Info.TotalAmountWithoutFee);
        }

        public void CalculateForeignFee()
        {
            try
            {
                // Does nothing until a charge type is chosen.
                var chargeTypeId = ChargeType?.ID;
                if (!chargeTypeId.HasValue)
                {
                    return;
                }
                decimal total = Info.TotalAmountWithoutFee;
                decimal fefault = 0.00M;

                switch (chargeTypeId)
                {
                    case (int)BankChargeTypeID.Charge:
                        // No foreign fee is charged for a non-positive amount, a THB transfer with
                        // no bank country, or a THB transfer outside VTE with no vostro bank
                        // label. The same gate appears in the commission and total calculations.
                        if (total <= 0 || (Info.CCY == "THB" && Info.BankCountryCode.IsNullOrEmptyOrWhiteSpace()) || (Info.CCY == "THB" && Info.BankCountryCode != "VTE"
                            && VostroBankLabel.IsNullOrEmptyOrWhiteSpace()))
                        {
                            fefault = 0;
                        }
                        else
                        {
                            // Otherwise the fee is the percent of the THB amount, floored at the
                            // minimum: 100,000 at 0.25% is 250, so a 500 minimum gives 500.
                            var calc = total * percentForeignFee / 100;
                            if (calc < minimumForeignFee)
                            {
                                fefault = minimumForeignFee;
                            }
                            else
                            {
                                fefault = calc;
                            }
                        }
                        break;
                    // Split charges no foreign fee, and any other ID also leaves 0. The row is
                    // shown only for Charge.
                    case (int)BankChargeTypeID.Split:
                        fefault = 0.00M;
                        break;
                }
                ForeignBankChargesIsVisible = chargeTypeId == (int)BankChargeTypeID.Charge;
                Info.ForeignBankCharges = fefault;
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Uses the same gate as the foreign fee, but the percent and minimum come only from
        /// GetLaosChargeRate. For example, 20,000 at 0.25% is 50, raised to a 100 minimum. The row
        /// is shown only for a positive result.
        /// </summary>
        public void CalculateCommissionFee()
        {
            try
            {
                decimal total = Info.TotalAmountWithoutFee;
                decimal fefault = 0.00M;

                if (total <= 0 || (Info.CCY == "THB" && Info.BankCountryCode.IsNullOrEmptyOrWhiteSpace()) || (Info.CCY == "THB" && Info.BankCountryCode != "VTE"
                    && VostroBankLabel.IsNullOrEmptyOrWhiteSpace()))
                {
                    fefault = 0;
                }
                else
                {
                    var calc = total * percentCommissionFee / 100;
                    if (calc < minimumCommissionFee)
                    {
                        fefault = minimumCommissionFee;
                    }
                    else
                    {
                        fefault = calc;
                    }
                }

                CommissionInLieuOfExchangeIsVisible = fefault > 0;
                Info.CommissionInLieuOfExchange = fefault;
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Returns true for any THB transfer with a bank country code, whether or not a rate was
        /// fetched. The fetch result is not checked, so a failure is visible only in LaosError.
        /// </summary>
        public async Task<bool> CheckIsLaosOrVostro()
        {
            if (Info.CCY == "THB" && !Info.BankCountryCode.IsNullOrEmptyOrWhiteSpace())
            {
                // VTE requests the Laos rate, "Others" a non-vostro rate, and any other non-blank
                // label a vostro rate. A blank label fetches nothing, and the gates below then
                // zero the fees.
                if (Info.BankCountryCode == "VTE")
                {
                    await GetLaosChargeRate(true, false);
                }
                else
                {
                    if (!VostroBankLabel.IsNullOrEmptyOrWhiteSpace() && VostroBankLabel == "Others")
                    {
                        await GetLaosChargeRate(false, false);
                    }
                    else if (!VostroBankLabel.IsNullOrEmptyOrWhiteSpace())
                    {
                        await GetLaosChargeRate(false, true);
                    }
                }
                // The order matters: the THB amount feeds the foreign and commission fees, which
                // the total then sums.
                CalculateTHBAmount();
                CalculateForeignFee();
                if (Info.CCY == "THB")
                {
                    CalculateCommissionFee();
                }
                CalculateTotalAmount();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The commission is the fetched transfer fee unless the shared gate applies. Total fee =
        /// commission + commission in lieu of exchange + BahtNet fee (only while visible) + foreign
        /// charges, and the total adds this to the THB amount. For example, 10,000 with fees of
        /// 300, 50, 35 and 500 gives 885 in fees and 10,885 in total.
        /// </summary>
        public void CalculateTotalAmount()
        {
            if (Info.TotalAmountWithoutFee <= 0 || (Info.CCY == "THB" && Info.BankCountryCode.IsNullOrEmptyOrWhiteSpace()) || (Info.CCY == "THB" && Info.BankCountryCode != "VTE"
                && VostroBankLabel.IsNullOrEmptyOrWhiteSpace()))
            {
                Info.Commission = 0;
            }
            else
            {
                Info.Commission = transferFee;
            }
            Info.BahtnetFee = BahtnetFeeIsVisible ? bahtNetFee : null;
            var bahtNet = Info.BahtnetFee.HasValue ? Info.BahtnetFee.Value : 0;
            Info.TotalTransactionFee = Info.Commission + Info.CommissionInLieuOfExchange + bahtNet + Info.ForeignBankCharges;
            Info.TotalAmount = Info.TotalAmountWithoutFee + Info.TotalTransactionFee;
        }

        public void BankChargeType_Selected(BankChargeTypeSwiftEntity bankChargeType)
        {
            // The first call always runs, even while disabled, so a default option can be applied
            // during setup.
            if (isDefautLoaded && IsEnabled == false) return;
            bankChargeType.IsSelected = true;
            ChargeType = bankChargeType;
            Info.BankChargeType = ChargeType;
            CalculateForeignFee();
            CalculateTotalAmount();
            // Posts a different SwiftTransfer element for each choice and shows the foreign charge
            // row only for Charge.
            if (bankChargeType.ID == (int)BankChargeTypeID.Charge)
            {
                PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailTransferorFee", "Y");
                ForeignBankChargesIsVisible = true;
            }
            else
            {
                PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailRecieverFee", "Y");
                ForeignBankChargesIsVisible = false;
            }
            // deselect other options
            foreach (var bc in BankChargeTypes)
            {
                // Other options are matched by display name, so any option sharing the chosen
                // one's display name stays selected.
                if (bc.DisplayName != bankChargeType.DisplayName)
                {
                    bc.IsSelected = false;
                }
            }
            if (!isDefautLoaded)
            {
                isDefautLoaded = true;
            }
        }

        public CountrySwiftEntity GetCountryByCountryCode(string countryCode)
        {
            // Returns null when no country has that exact code.
            return Countries.Where(country => country.CountryCode == countryCode).FirstOrDefault();
        }

        public int GetCurrencyIndexByCurrencyCode(string currencyCode)
        {
            var currency = Currencies.Where(c => c.Value == currencyCode).FirstOrDefault();
            if (currency != null)
            {
                return Currencies.IndexOf(currency);
            }
            // An unknown code returns 0, the same as the first currency, so a miss cannot be told
            // apart from a match at index 0.
            return 0;
        }

        public VostroBankEntity GetVostroBankByName(string name)
        {
            // Matches by substring in list order, so an empty name returns the first bank. With no
            // match, a new "Others" entry with ID 999 is returned, which is a separate instance
            // from the one added in the constructor.
            var vostroBank = VostroBanks.Where(vostro => vostro.VostroBankName.Contains(name)).FirstOrDefault();
            if (vostroBank == null)
            {
                vostroBank = new VostroBankEntity
                {
                    VostroBankName = "Others",
                    VostroBankID = 999
                };
            }
            return vostroBank;
        }
    }
}
