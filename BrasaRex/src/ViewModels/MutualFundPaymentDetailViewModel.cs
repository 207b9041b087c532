/*
 * Runs the payment-details step of buying a mutual fund by card, as one screen with two stages:
 * owner and card entry, then order review. NextExecute moves from entry to review, and on review
 * submits along one of two paths chosen by the order's ValueToggle. The CYBERSOURCE path posts a
 * request and opens a web page whose outcome comes back through WebViewCallBack. The other path
 * opens a PIN confirmation page backed by MyOTPCreditCardOnUsCallback. All paths read the fund and
 * order entities captured by the constructor.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MFAO;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.Views;

namespace BrasaRex.ViewModels
{
    /// <summary>
    /// NextCommand, IsBusy and connection are inherited rather than declared here; the base
    /// receives the payment-detail title.
    /// </summary>
    public class MutualFundPaymentDetailViewModel : ViewModelBase
    {
        #region private member

        /// <summary>
        /// Caller's fund and account data; its accEntity.AccNo becomes both the card number and the
        /// from-account number in every submission.
        /// </summary>
        private MutualFundInfoEntity _fundInfoEntity;
        /// <summary>
        /// Pending order from the earlier step; its ValueToggle, error state, RefNo and Amount
        /// decide what submission does.
        /// </summary>
        private TransactionFundEntity _transactionFundEntity;
        private string _accept;

        /// <summary>
        /// These four image sources are only held so they can be handed to MutualFundResult after a
        /// successful web payment.
        /// </summary>
        private ImageSource _fromAccountImageSource;
        private ImageSource _fromAccountDefaultImageSource;
        private ImageSource _fromAccountUrlImageSource;
        private ImageSource _toAccountImageSource;
        private MutualFundCreditFlow _flow;
        private string _reviewPageHeader;
        private string _displayCardNumber;
        private string _cardNumber;

        /// <summary>
        /// Stage the shared screen shows; NextExecute moves it to ReviewOrder and
        /// BackToPreviousExecute moves it back to PaymentDetail.
        /// </summary>
        public MutualFundCreditFlow Flow
        {
            get { return _flow; }
            set
            {
                _flow = value;
                RaisePropertyChanged(() => Flow);
            }
        }

        public string ReviewPageHeader
        {
            get { return _reviewPageHeader; }
            set
            {
                _reviewPageHeader = value;
                RaisePropertyChanged(() => ReviewPageHeader);
            }
        }

        public string DisplayCardNumber
        {
            get { return _displayCardNumber; }
            set
            {
                _displayCardNumber = value;
                RaisePropertyChanged(() => DisplayCardNumber);
            }
        }

        public string CardNumber
        {
            get { return _cardNumber; }
            set
            {
                _cardNumber = value;
                RaisePropertyChanged(() => CardNumber);
            }
        }

        private string _cvv;

        /// <summary>
        /// Like every card and owner setter here, it notifies NextCommand after the value changes,
        /// because CanNextExecute reads these fields; the CanExecute result itself is discarded.
        /// </summary>
        public string Cvv
        {
            get { return _cvv; }
            set
            {
                _cvv = value;
                RaisePropertyChanged(() => Cvv);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => NextCommand);
            }
        }

        private string _month;

        public string Month
        {
            get { return _month; }
            set
            {
                _month = value;
                RaisePropertyChanged(() => Month);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => NextCommand);
            }
        }

        private string _year;

        public string Year
        {
            get { return _year; }
            set
            {
                _year = value;
                RaisePropertyChanged(() => Year);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => NextCommand);
            }
        }

        private string _expireDate;

        /// <summary>
        /// Set by NextExecute from Month and Year, e.g. "07" and "2027" give "07-2027"; the submit
        /// code rebuilds the same string instead of reading this property.
        /// </summary>
        public string ExpireDate
        {
            get { return _expireDate; }
            set
            {
                _expireDate = value;
                RaisePropertyChanged(() => ExpireDate);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => NextCommand);
            }
        }

        private string _displayAmount;

        public string DisplayAmount
        {
            get { return _displayAmount; }
            set
            {
                _displayAmount = value;
                RaisePropertyChanged(() => DisplayAmount);
            }
        }

        private decimal _amount;

        /// <summary>
        /// Filled from the order's nullable Amount in the constructor, where reading Value throws
        /// if the order has no amount.
        /// </summary>
        public decimal Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                RaisePropertyChanged(() => Amount);
            }
        }

        private HtmlWebViewSource _htmlString;

        public HtmlWebViewSource HtmlString
        {
            get { return _htmlString; }
            set
            {
                _htmlString = value;
                RaisePropertyChanged(() => HtmlString);
            }
        }

        private string _ownerFirstName;

        public string OwnerFirstName
        {
            get { return _ownerFirstName; }
            set
            {
                _ownerFirstName = value;
                RaisePropertyChanged(() => OwnerFirstName);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => NextCommand);
            }
        }

        private string _ownerLastName;

        public string OwnerLastName
        {
            get { return _ownerLastName; }
            set
            {
                _ownerLastName = value;
                RaisePropertyChanged(() => OwnerLastName);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => NextCommand);
            }
        }

        private string _ownerEmail;

        public string OwnerEmail
        {
            get { return _ownerEmail; }
            set
            {
                _ownerEmail = value;
                RaisePropertyChanged(() => OwnerEmail);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => NextCommand);
            }
        }
        #endregion
        #region public member

        /// <summary>
        /// Email pattern used by NextExecute with IgnoreCase and a 250 ms timeout; a timeout throws
        /// RegexMatchTimeoutException, which NextExecute's catch absorbs.
        /// </summary>
        private const string emailRegex = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        /// <summary>
        /// Stores the caller's entities and derives the shown values, e.g. Amount 1500 shows as
        /// "1,500.00" plus the currency resource, with grouping from the current culture.
        /// </summary>
        public MutualFundPaymentDetailViewModel(MutualFundInfoEntity fundInfoEntity, TransactionFundEntity transactionFundEntity
            , string accept, ImageSource fromAccountImageSource, ImageSource fromAccountDefaultImageSource
        , ImageSource fromAccountUrlImageSource, ImageSource toAccountImageSource) : base(MutualFundResources.PaymentDetail)
        {
            _fundInfoEntity = fundInfoEntity;
            _transactionFundEntity = transactionFundEntity;
            _accept = accept;
            _fromAccountImageSource = fromAccountImageSource;
            _fromAccountDefaultImageSource = fromAccountDefaultImageSource;
            _fromAccountUrlImageSource = fromAccountUrlImageSource;
            _toAccountImageSource = toAccountImageSource;

            CardNumber = _fundInfoEntity.accEntity.AccNo;
            Amount = _transactionFundEntity.Amount.Value;
            // The display form comes from AccountUtils, while the raw number stays in CardNumber
            // for submission.
            DisplayCardNumber = AccountUtils.GetDisplayAccountNo(CardNumber);
            DisplayAmount = string.Format("{0:N2}", Amount) + " " + MutualFundResources.Currency;
            ReviewPageHeader = MutualFundResources.ReviewOrder;
        }

        private ColorLineEntry _ownerFirstNameRequireLineColor;

        public ColorLineEntry OwnerFirstNameRequireLineColor
        {
            get { return _ownerFirstNameRequireLineColor; }
            set
            {
                _ownerFirstNameRequireLineColor = value;
                RaisePropertyChanged(() => OwnerFirstNameRequireLineColor);
            }
        }

        private ColorLineEntry _ownerLastNameRequireLineColor;

        public ColorLineEntry OwnerLastNameRequireLineColor
        {
            get { return _ownerLastNameRequireLineColor; }
            set
            {
                _ownerLastNameRequireLineColor = value;
                RaisePropertyChanged(() => OwnerLastNameRequireLineColor);
            }
        }

        private ColorLineEntry _ownerEmailRequireLineColor;

        /// <summary>
        /// Only this underline colour is set in this class, to Red when the email fails the format
        /// check.
        /// </summary>
        public ColorLineEntry OwnerEmailRequireLineColor
        {
            get { return _ownerEmailRequireLineColor; }
            set
            {
                _ownerEmailRequireLineColor = value;
                RaisePropertyChanged(() => OwnerEmailRequireLineColor);
            }
        }

        #endregion
        /// <summary>
        /// From the review stage, Back returns to the entry stage on the same page; only from the
        /// entry stage does the base navigate away. Exceptions are swallowed.
        /// </summary>
        public override async Task BackToPreviousExecute()
        {
            try
            {
                if (Flow != MutualFundCreditFlow.PaymentDetail)
                {
                    Flow = MutualFundCreditFlow.PaymentDetail;
                }
                else
                {
                    await base.BackToPreviousExecute();
                }

            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Two calls are needed to pay: the first validates and shows the review, the second
        /// submits. Being async void, it catches all exceptions itself.
        /// </summary>
        public override async void NextExecute()
        {
            try
            {
                if (Flow != MutualFundCreditFlow.ReviewOrder)
                {
                    // The format is always tested, but a mismatch only blocks on the CYBERSOURCE
                    // path; other paths advance with any non-empty email.
                    bool result = Regex.IsMatch(OwnerEmail, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
                    if (result == false && _transactionFundEntity.ValueToggle == "CYBERSOURCE")
                    {
                        OwnerEmailRequireLineColor = ColorLineEntry.Red;
                        await Application.Current.MainPage.DisplayAlert("", UserProfileResources.EditProfile_email_error_format, StringResources.button_ok);
                        return;
                    }
                    // ExpireDate is set before the stage changes so the review shows the card
                    // expiry.
                    ExpireDate = Month + "-" + Year;
                    Flow = MutualFundCreditFlow.ReviewOrder;
                }
                else
                {
                    // IsBusy blocks a second submit while an earlier one is awaiting; it is
                    // cleared after the branches and in the catch.
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    // cardlink gathers the card and amount details, but only the PIN path passes
                    // it on, to MyOTPCreditCardOnUsCallback.
                    var cardlink = new CardlinkEntity();
                    cardlink.cardno = CardNumber;
                    cardlink.fromaccno = _fundInfoEntity.accEntity.AccNo;
                    cardlink.refno = _transactionFundEntity.RefNo;
                    cardlink.amount = Amount;
                    cardlink.currencycode = MutualFundResources.Currency;
                    cardlink.cvv = Cvv;
                    cardlink.expirydate = Month + "-" + Year;
                    if (_transactionFundEntity.ValueToggle == "CYBERSOURCE")
                    {
                        // The card request is only sent when the order carries no error; an
                        // errored order goes straight to the unsuccessful page with its code and
                        // message.
                        if (!_transactionFundEntity.IsError())
                        {
                            // CustName joins trimmed names with one space, e.g. " Ann " and "Lee "
                            // give "Ann Lee".
                            ParamCBSRequest paramCBS = new ParamCBSRequest()
                            {
                                FundAccNo = _fundInfoEntity.MFAccountNo,
                                Email = OwnerEmail,
                                FromAccNo = _fundInfoEntity.accEntity.AccNo,
                                Reference = _transactionFundEntity.RefNo,
                                CustName = OwnerFirstName.Trim() + " " + OwnerLastName.Trim(),
                                CardNo = CardNumber,
                                ExpireDate = Month + "-" + Year,
                                CVV = Cvv,
                                Amount = Amount
                            };

                            // A successful response must also carry a ResultValue page to show; a
                            // true Result with an empty ResultValue is reported as an invalid
                            // response code.
                            var response = await connection.CBSRequestPayment(paramCBS);
                            if (!response.IsError() && response.Result)
                            {
                                if (!string.IsNullOrEmpty(response.ResultValue))
                                {
                                    // The web page runs the card step itself; WebViewCallBack gets
                                    // its outcome later and does the final check and navigation.
                                    var viewModel = new MutualFundCreditCardWebViewModel(response.ResultValue, WebViewCallBack);
                                    var webxaml = new MutualFundCreditCardWebViewPage() { BindingContext = viewModel };
                                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(webxaml);
                                }
                                else
                                {
                                    var transaction = new TransactionEntity();
                                    transaction.ErrorMessage = StringResources.error_message_invalid_response_code.ToString();
                                    transaction.TransactionType = TransactionType.BuyFund;
                                    await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage,
                                                new TransferUnsuccessPage(transaction), 1);
                                }
                            }
                            else
                            {
                                // A failed or false response shows the service's own error message
                                // on the unsuccessful page, tagged as a fund purchase.
                                var transaction = new TransactionEntity();
                                transaction.ErrorMessage = response.ErrorMessage;
                                transaction.TransactionType = TransactionType.BuyFund;
                                await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage,
                                                new TransferUnsuccessPage(transaction), 1);
                            }
                        }
                        else if (_transactionFundEntity != null)
                        {
                            var transaction = new TransactionEntity();
                            transaction.ErrorCode = _transactionFundEntity.ErrorCode;
                            transaction.ErrorMessage = _transactionFundEntity.ErrorMessage;
                            transaction.TransactionType = TransactionType.BuyFund;

                            await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage,
                                new TransferUnsuccessPage(transaction, _fundInfoEntity.IsRobo, _fundInfoEntity.IsInvestingSup), 1);
                        }

                    }
                    else
                    {
                        // PIN confirmation is only reached when the order has no error and
                        // IsUnsuccessPage is explicitly false; a null IsUnsuccessPage falls
                        // through to the later branches.
                        if (!_transactionFundEntity.IsError() && (_transactionFundEntity.IsUnsuccessPage != null && _transactionFundEntity.IsUnsuccessPage == false))
                        {
                            // This entity only carries RefOTP through to the confirmation page.
                            TransactionFundEntity transFundEntity = new TransactionFundEntity();
                            transFundEntity.RefOTP = _transactionFundEntity.RefOTP;
                            TransactionEntity transaction = new TransactionEntity();
                            transaction.Amount = _transactionFundEntity.Amount;
                            transaction.BillerCode = _transactionFundEntity.BillerCode;
                            transaction.CommissionFee = _transactionFundEntity.CommissionFee;
                            transaction.FrAccNameEN = _transactionFundEntity.FrAccNameEN;
                            transaction.FrAccNameTH = _transactionFundEntity.FrAccNameTH;
                            transaction.FrAccNo = _transactionFundEntity.FrAccNo;
                            transaction.FrAccNo = _transactionFundEntity.FrAccNum;
                            transaction.FrAvailBal = _transactionFundEntity.FrAvailBal;
                            transaction.FrBankCode = _transactionFundEntity.FrBankCode;
                            transaction.Amount = _transactionFundEntity.FrFundValue;
                            transaction.Amount = _transactionFundEntity.FrInterest;
                            // Amount is written several times in this block; the payment amount is
                            // written last so it is the one kept.
                            transaction.Amount = _transactionFundEntity.FrLedgerBal;
                            transaction.Amount = _transactionFundEntity.Amount;
                            transaction.FundHolderAccNo = _transactionFundEntity.FundHolderAccNo;
                            transaction.IPAddress = _transactionFundEntity.IPAddress;
                            transaction.FrAccNameEN = _transactionFundEntity.FrAccNameEN;
                            transaction.FrAccNameTH = _transactionFundEntity.FrAccNameTH;
                            transaction.ConfirmFlow = 1;
                            bool isFavorite = true;
                            // The callback keeps the transaction, fund info and cardlink so the
                            // PIN check can submit them once the user confirms.
                            var myCallback = new MyOTPCreditCardOnUsCallback(transaction, isFavorite, _fundInfoEntity, cardlink);

                            var header = StringResources.OTPPage_header_page;
                            // The flow starts as Normal but is reassigned to PIN with the PIN
                            // header, so this page is always opened in PIN mode.
                            MFOTPBox.OTPFlow otp = MFOTPBox.OTPFlow.Normal;
                            otp = MFOTPBox.OTPFlow.PIN;
                            header = StringResources.OTPBox_Pin;

                            var otpPage = new ConfirmOTPCreditCardOnUsPage(StringResources.button_back, header, transFundEntity.RefOTP, myCallback, otp);
                            // BeginInvokeOnMainThread returns at once, so IsBusy is cleared below
                            // before the PIN page is pushed.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithTabBar(Application.Current.MainPage, otpPage);
                            });
                        }
                        else if (_transactionFundEntity.ErrorCode == "M0293")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, _transactionFundEntity);
                            });
                        }
                        else if (_transactionFundEntity != null || (_transactionFundEntity.IsUnsuccessPage != null && _transactionFundEntity.IsUnsuccessPage == true))
                        {
                            var transaction = new TransactionEntity();
                            transaction.ErrorCode = _transactionFundEntity.ErrorCode;
                            transaction.ErrorMessage = _transactionFundEntity.ErrorMessage;
                            transaction.TransactionType = TransactionType.BuyFund;
                            await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage,
                                new TransferUnsuccessPage(transaction, _fundInfoEntity.IsRobo, _fundInfoEntity.IsInvestingSup), 1);
                        }
                    }


                    // Reached after every submit branch; in the web path the modal push has
                    // finished, and the payment outcome arrives later in WebViewCallBack.
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                // Clearing IsBusy here lets the user try again after an exception.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Enables Next only when names and email are non-empty and card fields have exact lengths:
        /// Cvv 3, Year 4, Month 2, e.g. "123", "2027", "07". Digits are not checked, so a one-digit
        /// month such as "7" keeps Next disabled.
        /// </summary>
        public override bool CanNextExecute()
        {
            return !string.IsNullOrEmpty(OwnerFirstName)
                   && !string.IsNullOrEmpty(OwnerLastName)
                   && !string.IsNullOrEmpty(OwnerEmail)
                   && !string.IsNullOrEmpty(Cvv) && Cvv.Length == 3
                   && !string.IsNullOrEmpty(Year) && Year.Length == 4
                   && !string.IsNullOrEmpty(Month) && Month.Length == 2;
        }

        public override void AppearingExecute()
        {
        }
        /// <summary>
        /// When the order has a confirmation message, asks the user; OK stays here, Cancel loads
        /// the graph landing data and replaces this page with the fund overview menu. Errors are
        /// swallowed.
        /// </summary>
        public async void OnAppearingVM()
        {
            try
            {
                if (!string.IsNullOrEmpty(_transactionFundEntity.ConfirmMessage))
                {
                    bool ShowMFPopUp = await Application.Current.MainPage.DisplayAlert("", _transactionFundEntity.ConfirmMessage, StringResources.button_ok, StringResources.button_Cancel);
                    if (!ShowMFPopUp)
                    {
                        GraphEntity graph = new GraphEntity();
                        var connection = PrinoMex.Current.Connection;

                        graph = await connection.GetGraphLandingDataMain();
                        var nextPage = new MutualFundNewOverviewMenu(graph);
                        await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, nextPage, 1);
                    }
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Connects the PIN page to the payment check: Back pops the page, and confirm runs
        /// MutualFundUtils.ExecuteCCOUSCheckOTP with the values captured in the constructor.
        /// </summary>
        private class MyOTPCreditCardOnUsCallback : ConfirmOTPCreditCardCallback
        {
            TransactionEntity _transaction;
            bool _isFavorite;
            MutualFundInfoEntity _fundInfoEntity;
            TransactionFundEntity _transactionFundEntity;
            CardlinkEntity _cardlink;

            public MyOTPCreditCardOnUsCallback(TransactionEntity transaction, bool isFavorite, MutualFundInfoEntity fundInfoEntity, CardlinkEntity cardlink)
            {
                _transaction = transaction;
                _isFavorite = isFavorite;
                _fundInfoEntity = fundInfoEntity;
                _cardlink = cardlink;
            }

            public override void OnBackNaviagePage(ConfirmOTPCreditCardOnUsPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// On a failed check the entered code is cleared so the user can retry; the result goes
            /// back to the page.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPCreditCardOnUsPage page, string otpReferenceNo, string otpPasword)
            {
                var result = await MutualFundUtils.ExecuteCCOUSCheckOTP(page, otpReferenceNo, otpPasword, _transaction, _fundInfoEntity, _cardlink);

                if (!result)
                {
                    page.ClearOTP();
                }
                return result;
            }
        }
        /// <summary>
        /// Receives the web page's outcome; a false outcome does nothing here. On success it looks
        /// the transaction up by the order's RefNo and routes to the unsuccessful or result page.
        /// </summary>
        private async void WebViewCallBack(bool isSuccess)
        {
            if (isSuccess)
            {
                IsBusy = true;
                try
                {
                    var refNo = _transactionFundEntity.RefNo;
                    var transactionEntity = await PrinoMex.Current.Connection.GetTransactionHistoryByRefNo(refNo, 9);
                    if (transactionEntity.IsError())
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage,
                                           new TransferUnsuccessPage(transactionEntity, _fundInfoEntity.IsRobo, _fundInfoEntity.IsInvestingSup), 1);
                    }
                    else
                    {
                        //update status success subscription
                        try
                        {
                            // The status update is best effort: its failure is swallowed so the
                            // result page still opens. It sends the looked-up amount, or 0 when
                            // that amount is absent.
                            await PrinoMex.Current.Connection.UpdateSubscriptionStatus(_fundInfoEntity.FundCode, transactionEntity.Amount.GetValueOrDefault(0), transactionEntity.RefNo);
                        }
                        catch (Exception)
                        {
                        }

                        // The result page gets the original fund, order and image sources captured
                        // by the constructor, not the looked-up transaction.
                        await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage,
                        new MutualFundResult(_fundInfoEntity, _transactionFundEntity, _fromAccountImageSource, _fromAccountDefaultImageSource
                        , _fromAccountUrlImageSource, _toAccountImageSource,false, false), 1);

                    }
                }
                catch (Exception)
                {
                }
                IsBusy = false;
            }
        }
    }

}
