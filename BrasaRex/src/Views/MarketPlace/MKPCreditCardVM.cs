/*
 * Drives a two-step credit-card payment for a marketplace order: the user enters cardholder name,
 * email, CVV and expiry, moves to a review step, and then the payment goes to an external card web
 * page whose outcome finishes the order. Flow is the step marker shared by NextExecute and
 * BackToPreviousExecute. On the entry step NextExecute validates and advances; on the review step
 * it sends the request and opens the returned web page in a modal. CBSWebviewCallback receives
 * that page's outcome, confirms the payment, and routes to an OTP page, a result page or an error.
 * UI work is marshalled to the main thread throughout.
 */
using System;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Services;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using BrasaRex.Views.Transfer;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Buy_Sell_FXForward;

using BrasaRex.Views.MarketPlace;
using BrasaRex.Views.Profile.Payment;
using BrasaRex.Views.TransactionLimit;

namespace BrasaRex.Views.MarketPlace
{
    /// <summary>
    /// Keeps the card form fields as bindable properties, plus the card account, transaction and
    /// unmasked account number passed in at construction, which are never reassigned afterwards.
    /// </summary>
    public class MKPCreditCardVM : ViewModelBase
    {
        /// <summary>
        /// Used by NextExecute to check OwnerEmail case-insensitively, with a 250 ms match timeout.
        /// </summary>
        private const string emailRegex = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        /// <summary>
        /// Step marker read by NextExecute and BackToPreviousExecute; this class only ever assigns
        /// PaymentDetail or ReviewOrder to it.
        /// </summary>
        private MutualFundCreditFlow _flow;
        public MutualFundCreditFlow Flow
        {
            set
            {
                this._flow = value;
                RaisePropertyChanged(() => this.Flow);
            }
            get
            {
                return _flow;
            }
        }

        private String _reviewPageHeader;
        public String ReviewPageHeader
        {
            set
            {
                this._reviewPageHeader = value;
                RaisePropertyChanged(() => this.ReviewPageHeader);
            }
            get
            {
                return _reviewPageHeader;
            }
        }

        private String _displayCardNumber;
        public String DisplayCardNumber
        {
            set
            {
                this._displayCardNumber = value;
                RaisePropertyChanged(() => this.DisplayCardNumber);
            }
            get
            {
                return _displayCardNumber;
            }
        }

        private String _cvv;
        public String Cvv
        {
            set
            {
                this._cvv = value;
                RaisePropertyChanged(() => this.Cvv);
                // Every input that CanNextExecute reads re-queries the command and raises a change
                // for NextCommand, so a control bound to it can refresh its enabled state as the
                // user types.
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => this.NextCommand);
            }
            get
            {
                return _cvv;
            }
        }

        private String _month;
        public String Month
        {
            set
            {
                this._month = value;
                RaisePropertyChanged(() => this.Month);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => this.NextCommand);
            }
            get
            {
                return _month;
            }
        }

        private String _year;
        public String Year
        {
            set
            {
                this._year = value;
                RaisePropertyChanged(() => this.Year);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => this.NextCommand);
            }
            get
            {
                return _year;
            }
        }

        private String _expireDate;
        /// <summary>
        /// Filled by NextExecute as Month-Year when moving to the review step, e.g. 07 and 2025
        /// give 07-2025.
        /// </summary>
        public String ExpireDate
        {
            set
            {
                this._expireDate = value;
                RaisePropertyChanged(() => this.ExpireDate);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => this.NextCommand);
            }
            get
            {
                return _expireDate;
            }
        }

        private String _displayAmount;
        public String DisplayAmount
        {
            set
            {
                this._displayAmount = value;
                RaisePropertyChanged(() => this.DisplayAmount);
            }
            get
            {
                return _displayAmount;
            }
        }

        private HtmlWebViewSource _htmlString;
        public HtmlWebViewSource HtmlString
        {
            set
            {
                this._htmlString = value;
                RaisePropertyChanged(() => this.HtmlString);
            }
            get
            {
                return _htmlString;
            }
        }
        private String _ownerFirstName;
        public String OwnerFirstName
        {
            set
            {
                this._ownerFirstName = value;
                RaisePropertyChanged(() => this.OwnerFirstName);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => this.NextCommand);
            }
            get
            {
                return _ownerFirstName;
            }
        }

        private String _ownerLastName;
        public String OwnerLastName
        {
            set
            {
                this._ownerLastName = value;
                RaisePropertyChanged(() => this.OwnerLastName);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => this.NextCommand);
            }
            get
            {
                return _ownerLastName;
            }
        }

        private String _ownerEmail;
        public String OwnerEmail
        {
            set
            {
                this._ownerEmail = value;
                RaisePropertyChanged(() => this.OwnerEmail);
                NextCommand.CanExecute(null);
                RaisePropertyChanged(() => this.NextCommand);
            }
            get
            {
                return _ownerEmail;
            }
        }

        /// <summary>
        /// Of the three line-colour properties, only OwnerEmailRequireLineColor is assigned in this
        /// class, set to Red when the email fails the pattern.
        /// </summary>
        private ColorLineEntry _ownerFirstNameRequireLineColor;
        public ColorLineEntry OwnerFirstNameRequireLineColor
        {
            set
            {
                this._ownerFirstNameRequireLineColor = value;
                RaisePropertyChanged(() => this.OwnerFirstNameRequireLineColor);
            }
            get
            {
                return _ownerFirstNameRequireLineColor;
            }
        }

        private ColorLineEntry _ownerLastNameRequireLineColor;
        public ColorLineEntry OwnerLastNameRequireLineColor
        {
            set
            {
                this._ownerLastNameRequireLineColor = value;
                RaisePropertyChanged(() => this.OwnerLastNameRequireLineColor);
            }
            get
            {
                return _ownerLastNameRequireLineColor;
            }
        }

        private ColorLineEntry _ownerEmailRequireLineColor;
        public ColorLineEntry OwnerEmailRequireLineColor
        {
            set
            {
                this._ownerEmailRequireLineColor = value;
                RaisePropertyChanged(() => this.OwnerEmailRequireLineColor);
            }
            get
            {
                return _ownerEmailRequireLineColor;
            }
        }

        /// <summary>
        /// Card account used for DisplayCardNumber and handed on to the OTP callback and the
        /// confirmation page.
        /// </summary>
        AccountEntity _creditcardAccount =  null;
        TransactionEntity _transaction = null;
        /// <summary>
        /// Sent as both FromAccNo and CardNo in the payment request, while DisplayCardNumber is
        /// built from the account's own AccNo.
        /// </summary>
        string _noMaskAccNo = string.Empty;
        
        public MKPCreditCardVM(AccountEntity creditcardAccount, TransactionEntity transaction, string noMaskAccNo) : base(MutualFundResources.PaymentDetail)
        {
            _creditcardAccount = creditcardAccount;
			_transaction = transaction;
            _noMaskAccNo = noMaskAccNo;
			DisplayCardNumber = AccountUtils.GetDisplayAccountNo(_creditcardAccount.AccNo);
            // N2 gives two decimals with group separators, e.g. 1234.5 becomes 1,234.50 under an
            // en-US style culture; a missing amount shows 0.00.
            DisplayAmount = string.Format("{0:N2}", _transaction.Amount.HasValue ? (decimal)_transaction.Amount : decimal.Zero);

			ReviewPageHeader = MutualFundResources.ReviewOrder;
        }

        /// <summary>
        /// Any step other than PaymentDetail, such as ReviewOrder, goes back to PaymentDetail on
        /// the same page; only from PaymentDetail does the base navigation run and leave the page.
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
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Checks presence and length only, not digits: Cvv 123, Month 07 and Year 2025 pass, while
        /// Month 7 or a two-digit year fails. Each IsNullOrEmpty test comes before its Length test,
        /// so a null field yields false instead of throwing. Names and email only need to be
        /// non-empty here; the email format is checked later in NextExecute.
        /// </summary>
        public override bool CanNextExecute()
        {
            if(!String.IsNullOrEmpty(OwnerFirstName) && !String.IsNullOrEmpty(OwnerLastName) && !String.IsNullOrEmpty(OwnerEmail) 
                && !String.IsNullOrEmpty(Cvv) && Cvv.Length == 3
                && !String.IsNullOrEmpty(Year) && Year.Length == 4
                && !String.IsNullOrEmpty(Month) && Month.Length == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The first call, on the entry step, validates the email and moves to review; the second
        /// call, on the review step, submits the payment and opens the returned card page. Being
        /// async void, it handles its own failures in the catch.
        /// </summary>
        public override async void NextExecute()
        {
            try
            {
                if (Flow != MutualFundCreditFlow.ReviewOrder)
                {
                    // On a bad email the field line turns red and an alert shows, and Flow is left
                    // unchanged so the user stays on the entry step.
                    if (!Regex.IsMatch(OwnerEmail, emailRegex, RegexOptions.IgnoreCase,
                       TimeSpan.FromMilliseconds(250)))
                    {
                        OwnerEmailRequireLineColor = ColorLineEntry.Red;
                        Device.BeginInvokeOnMainThread(async () => { await Application.Current.MainPage.DisplayAlert("", UserProfileResources.EditProfile_email_error_format, StringResources.button_ok); });
                        return;
                    }
                    ExpireDate = Month + "-" + Year;
                    Flow = MutualFundCreditFlow.ReviewOrder;
                }
                else
                {
                    // Blocks repeat taps while the request is in flight; every path after this
                    // point clears IsBusy, either right after the call or in the catch.
                    if (IsBusy) return;
                    IsBusy = true;

                    // Name parts are trimmed and joined with one space, e.g. " Ann " and "Lee"
                    // give "Ann Lee". Amount.Value needs the amount to be set; a null amount
                    // throws here and ends in the catch, which clears IsBusy.
                    var param = new ParamCBSRequest()
                    {
                        Email = OwnerEmail,
                        FromAccNo = _noMaskAccNo,
                        Reference = _transaction.Ref2,
                        CustName = OwnerFirstName.Trim() + " " + OwnerLastName.Trim(),
                        CardNo = _noMaskAccNo,
                        ExpireDate = Month + "-" + Year,
                        CVV= Cvv,
                        Amount = _transaction.Amount.Value
                    };

                    var result = await connection.MKPCBSRequestPayment(param);

                    IsBusy = false;
                    if (result == null)
                    {
                        Device.BeginInvokeOnMainThread(async () => { await Application.Current.MainPage.DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok); });
                        return;
                    }

                    // A failed or false result opens the unsuccessful transfer page with the
                    // server's message, typed PAPlusInsurance.
                    if (result.IsError() || result.Result == false)
                    {
                        var tran = new TransactionEntity();
                        tran.ErrorMessage = result.ErrorMessage;
                        tran.TransactionType = TransactionType.PAPlusInsurance;
                        Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(tran), 1); });
                        return;
                    }

                    // The card web page is built from ResultValue, so an empty one is reported as
                    // an invalid response code and no web page is opened.
                    if (result.ResultValue.IsNullOrEmpty())
                    {
                        var tran = new TransactionEntity();
                        tran.ErrorMessage = StringResources.error_message_invalid_response_code;
                        tran.TransactionType = TransactionType.PAPlusInsurance;
                        Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(tran), 1); });
                        return;
                    }

                    // The modal is given CBSWebviewCallback, which is how control returns to this
                    // view model once the card page finishes.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var cbsWebviewPage = new MKPCreditCardWebviewPage(result.ResultValue, CBSWebviewCallback);
                        await Application.Current.MainPage.Navigation.PushModalAsync(cbsWebviewPage);
                    });

                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Invoked by the card web page with its outcome. On success it confirms the bill payment,
        /// then either continues to OTP entry or confirms the marketplace payment directly,
        /// depending on ConfirmFlow. On failure it only closes the modal.
        /// </summary>
        async void CBSWebviewCallback(bool isSuccess)
        {
            try
            {
                if (isSuccess)
                {
                    // The analytics category and action names end with the destination name, e.g.
                    // a ToAccNameEN of Gold gives MarketPlaceGold.
                    PrinoMex.Current.PostEvent("MarketPlace" + _transaction.ToAccNameEN, "MarketPlacePaymentConfirm" + _transaction.ToAccNameEN, "Y");

                    // confirm
                    IsBusy = true;
                    var result = await PrinoMex.Current.Connection.ConfirmBillPayment();
                    IsBusy = false;
                    if (result == null)
                    {
                        Device.BeginInvokeOnMainThread(async () => { await Application.Current.MainPage.DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok); });
                        return;
                    }

                    if (result.IsError())
                    {
                        if (result.ErrorCode == "M0520" || result.ErrorCode == "M0522" || result.ErrorCode == "M0537")   // Withdrawal M0520 Deposit M0522 3Worng OTP
                        {
                            // These codes get a full-page failure screen with the server message;
                            // any other error code only gets a dialog.
                            string textTitle = TransactionLimitResources.content_unsuccessful_transaction;
                            string textDetail = result.ErrorMessage;
                            ImageSource showImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                            Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransactionCorrectPage(textTitle, textDetail, showImage), 1); });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () => { await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, result); });
                        }
                        return;
                    }

                    // GetValueOrDefault(0) turns a missing ConfirmFlow into 0, so only an explicit
                    // -1 skips the OTP step; null and every other value open the PIN page.
                    if (result.ConfirmFlow.GetValueOrDefault(0) != -1)
                    {
                        // The original transaction's memo is copied onto the confirm result so
                        // that the OTP callback carries it.
                        result.Memo = _transaction.Memo;

                        var transferOTP = new MKPOTPCallback(result, _creditcardAccount, true);
                        var otpPage = new ConfirmOTPNewPage(StringResources.button_back, StringResources.OTPBox_Pin, result.OTPRef, transferOTP, SyrorelOTPBox.OTPFlow.PIN);

                        Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushPageWithTabBar(Application.Current.MainPage, otpPage); });
                        return;
                    }

                    // No OTP then call confirm
                    IsBusy = true;
                    // Direct confirmation for the -1 case, passing an empty first argument and the
                    // transaction memo.
                    result = await PrinoMex.Current.Connection.ConfirmMarketPlacePaymentWithCRCard("", _transaction.Memo);
                    IsBusy = false;
                    if (result == null)
                    {
                        Device.BeginInvokeOnMainThread(async () => { await Application.Current.MainPage.DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok); });
                        return;
                    }

                    if (result.IsError())
                    {
                        if (result.ErrorCode == "M0520" || result.ErrorCode == "M0522" || result.ErrorCode == "M0537")   // Withdrawal M0520 Deposit M0522 3Worng OTP
                        {
                            string textTitle = TransactionLimitResources.content_unsuccessful_transaction;
                            string textDetail = result.ErrorMessage;
                            ImageSource showImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                            Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransactionCorrectPage(textTitle, textDetail, showImage), 1); });
                        }
                        else if (result.IsUnsuccessPage != null && result.IsUnsuccessPage.Value == true)
                        {
                            // Codes compare case-insensitively. ToAccNameEN loses spaces and
                            // underscores, so Gold Plan_A gives GoldPlanAPayment. Any other code
                            // skips analytics but still opens the unsuccessful page below.
                            if (result.ErrorCode.Equals("00070", StringComparison.OrdinalIgnoreCase))
                            {
                                await PrinoMex.Current.PostPageView("MarketPlaceErrorIneligibleAccount", result.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment");
                                PrinoMex.Current.PostEvent(result.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment", "MarketPlaceError", "IneligibleAccount");
                            }
                            else if (result.ErrorCode.Equals("M0490", StringComparison.OrdinalIgnoreCase) || result.ErrorCode.Equals("M0475", StringComparison.OrdinalIgnoreCase))
                            {
                                await PrinoMex.Current.PostPageView("MarketPlaceErrorPurchaseNotSuccess", result.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment");
                                PrinoMex.Current.PostEvent(result.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment", "MarketPlaceError", result.ErrorMessage);
                            }

                            Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(result, true), 1); });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () => { await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, result); });
                        }
                        return;
                    }

                    // Success: the confirmation page replaces the current one, and the marketplace
                    // token on the shared PrinoMex state is then cleared.
                    Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new MKPNewConfirmMKPPaymentPage(result, _creditcardAccount), 1); });

                    PrinoMex.Current.MKP_TokenId = null;

                    return;
                }
                // Reached only when isSuccess is false: the card modal is closed and Flow is still
                // ReviewOrder.
                Device.BeginInvokeOnMainThread(async () => { await Application.Current.MainPage.Navigation.PopModalAsync(); });
            }
            catch (Exception ex)
            {
                // Any exception, including one from the analytics calls, clears IsBusy and shows a
                // generic error alert.
                IsBusy = false;
                Device.BeginInvokeOnMainThread(async () => { await Application.Current.MainPage.DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok); });
            }
        }
    }
}
