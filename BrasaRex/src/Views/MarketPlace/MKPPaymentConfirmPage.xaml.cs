/*
 * Shows a read-only summary of a marketplace payment built from a transaction and its source
 * account, then submits that payment when the user confirms. OnAppearing adds the summary rows to
 * MainLayout once, and the _isInitView flag stops later appearances from adding them again.
 * ConfirmButton_Clicked hands credit-card sources to a separate payment detail page. Other sources
 * go through ConfirmBillPayment, which leads either to an OTP/PIN page or straight into
 * ConfirmMarketPlacePayment. Each outcome becomes a result page, an error page or an error dialog,
 * and every navigation and alert is posted to the main thread.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using BrasaRex.Resources;


namespace BrasaRex.Views.MarketPlace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MKPPaymentConfirmPage : ContentPage
    {
        /// <summary>
        /// Source of every displayed value; its Memo is also sent with the final confirm call and
        /// copied onto the response before the OTP step.
        /// </summary>
        TransactionEntity _transaction;
        AccountEntity _fromAccount;
        private ImageSource displayToAccountImage, displayFromAccountImage;
        /// <summary>
        /// Read only in the credit-card branch, where it is passed to MKPCreditCardVM; the
        /// on-screen account numbers come from the masked formatter instead.
        /// </summary>
        private string _noMaskAccNo = string.Empty;
        /// <summary>
        /// OnAppearing runs again each time the page reappears, for example after popping back from
        /// a pushed page, so without this flag every row would be added to MainLayout a second
        /// time.
        /// </summary>
        bool _isInitView;

        public MKPPaymentConfirmPage(TransactionEntity transaction,AccountEntity fromAccount,string noMaskAccNo)
        {
            _transaction = transaction;
            _fromAccount = fromAccount;
            _noMaskAccNo = noMaskAccNo;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (!_isInitView)
                {
                    #region From
                    // Credit-card sources use their own circle image helper; every other account
                    // type uses the generic account image.
                    if (_fromAccount.AccType == AccountType.CreditCard)
                        displayFromAccountImage = AccountUtils.GetCircleAccountCreditCardImage(_fromAccount,false,false);
                    else
                        displayFromAccountImage = AccountUtils.GetCircleAccountImage(_fromAccount);
                    #endregion

                    #region To
                    displayToAccountImage = ImageSource.FromResource("BrasaRex.Images.Insurance.protect_round.png");
                    #endregion

                    #region From
                    String fromAccount = AccountUtils.GetTypeMaskAccount(_fromAccount.AccNo);
                    // Only the language code "en" selects the English account name; any other
                    // language selects the TH field.
                    SYRORELConfirmView fromSource = new SYRORELConfirmView(displayFromAccountImage, TransferResources.confirm_label_from, PrinoMex.Current.Language == "en" ? _transaction.FrAccNameEN : _transaction.FrAccNameTH, new string[] { fromAccount });
                    #endregion

                    #region To
                    String toAccount = AccountUtils.GetTypeMaskAccount(_transaction.ToAccNo);
                    SYRORELConfirmView toSource = new SYRORELConfirmView(displayToAccountImage, TransferResources.confirm_label_to, PrinoMex.Current.Language == "en" ? _transaction.ToAccNameEN : _transaction.ToAccNameTH, new string[] { toAccount });
                    #endregion

                    // The from and to views go into MainLayout only through the arrow view that
                    // pairs them, never as direct children.
                    MainLayout.Children.Add(new SYRORELConfirmArrow(fromSource, toSource));

                    #region Amount 

                    // N2 gives two decimals with the current culture's grouping, so an Amount of
                    // 1234.5 shows as "1,234.50 THB" in a culture that uses comma grouping.
                    string amount = string.Format("{0:N2}", _transaction.Amount) + " THB";
                    // A null fee yields no fee line, and a zero fee still shows a "+" fee line.
                    // Only a fee above zero draws that line in StrawberryColor; otherwise null
                    // keeps the view's default color.
                    MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.confirm_label_amount, amount, GetFeeDetails(_transaction.TransferFee), 15, 0, false, _transaction.TransferFee.HasValue && _transaction.TransferFee.Value > 0 ? (Color?)Application.Current.Resources["StrawberryColor"] : null));
                    #endregion

                    #region Order ID
                    MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), PrinoMex.Current.Language == "en" ? "Order No." : "หมายเลขสั่งซื้อ", _transaction.Ref2, null, 15));
                    #endregion

                    #region Ref No.
                    MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.confirm_label_refno, _transaction.RefNo, null, 15));
                    #endregion

                    #region Date
                    // A transaction with no date shows "-" instead of a formatted timestamp.
                    string StransactionDate = _transaction.TranDateTime.HasValue ? _transaction.TranDateTime.Value.ToDateTimeStringFormat() : "-";
                    MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.confirm_label_transaction_date, StransactionDate, null, 15));
                    #endregion

                    #region Note
                    MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), TransferResources.transfer_label_note, _transaction.Memo.GetValueOrDefault("-"), null, 15));
                    #endregion

                    // Set only after every row has been added. An exception earlier leaves it
                    // false, but the catch pops to the root page anyway.
                    _isInitView = true;
                }

            }
            catch (Exception) 
            {
                // Any failure while building the view shows a generic error and then abandons the
                // flow by returning to the root page.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected, StringResources.error_button_ok);
                    await Navigation.PopToRootAsync();
                });
            }
        }
        /// <summary>
        /// Fills the {amount} and {currency} placeholders of the fee pattern. A fee of 15 gives "+"
        /// followed by the pattern with "15.00" and the THB text inserted, as a single-element
        /// array. A null fee returns null, so the amount row has no detail line.
        /// </summary>
        private string[] GetFeeDetails(decimal? fee)
        {
            if (fee != null)
            {
                string displayFee = TransferResources.confirm_service_fee_pattern.Replace("{amount}", $"{fee.Value:N2}").Replace("{currency}", TransferResources.transfer_thb);
                string[] retValue = new string[] { $"+{displayFee}"};
                return retValue;
            }
            return null;
        }        

        async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Guards against a second tap while the first is still running, since the button
                // is disabled before any await.
                if (!ConfirmButton.IsEnabled) { return; }
                ConfirmButton.IsEnabled = false;

                TransactionEntity response;

                // Credit-card payments make no server call here; the button is re-enabled straight
                // away so the user can return and confirm again.
                if (_fromAccount.AccType == AccountType.CreditCard)
                {
                    MKPCreditCardVM creditcardVM = new MKPCreditCardVM(_fromAccount, _transaction,_noMaskAccNo);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new Views.TA.TAPaymentDetail { BindingContext = creditcardVM });
                    });

                    ConfirmButton.IsEnabled = true;
                    return;
                }

                // The event names are built by appending the English destination name to fixed
                // prefixes.
                PrinoMex.Current.PostEvent("MarketPlace" + _transaction.ToAccNameEN, "MarketPlacePaymentConfirm" + _transaction.ToAccNameEN, "Y");
                FullWaitingSign.ShowWaitingSign(this);
                // First server step; its response decides whether an OTP/PIN step is needed before
                // the payment is finalised.
                response = await PrinoMex.Current.Connection.ConfirmBillPayment();
                FullWaitingSign.RemoveWaitingSign(this);
                if (response == null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                    });
                    return;
                }

                if (response.IsError())
                {
                    // These three error codes lead to the transaction-limit result page, which
                    // replaces the navigation stack. Any other error only shows a dialog over the
                    // current page.
                    if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537")
                    {
                        string textTitle = TransactionLimitResources.content_unsuccessful_transaction;
                        string textDetail = response.ErrorMessage;
                        ImageSource showImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                        Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new BrasaRex.Views.TransactionLimit.TransactionCorrectPage(textTitle, textDetail, showImage)); });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => { await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, response); });
                    }
                    return;
                }

                // Any ConfirmFlow other than -1 sends the user to a PIN page, and MKPOTPCallback
                // carries the response and account forward. The memo is copied onto the response
                // so the callback still has it. Only -1 lets this method finish the payment
                // itself.
                if (response.ConfirmFlow!= -1)
                {
                    response.Memo = _transaction.Memo;
                    MKPOTPCallback otpCallBack = new MKPOTPCallback(response, _fromAccount, false);
                    ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(StringResources.button_back, StringResources.OTPBox_Pin, response.OTPRef, otpCallBack, SyrorelOTPBox.OTPFlow.PIN);
                    Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushPageWithTabBar(Application.Current.MainPage, otpPage); });
                    return;
                }

                FullWaitingSign.ShowWaitingSign(this);
                // Second server step, reached only when no OTP is required; it passes an empty
                // first argument along with the transaction memo.
                response = await PrinoMex.Current.Connection.ConfirmMarketPlacePayment(string.Empty, _transaction.Memo);                
                FullWaitingSign.RemoveWaitingSign(this);
                if (response == null) 
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                    });
                    return; 
                }
                if (response.IsError())
                {
                    if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537")
                    {
                        string textTitle = TransactionLimitResources.content_unsuccessful_transaction;
                        string textDetail = response.ErrorMessage;
                        ImageSource showImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

                        Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new BrasaRex.Views.TransactionLimit.TransactionCorrectPage(textTitle, textDetail, showImage)); });
                    }
                    else if (response.IsUnsuccessPage != null && response.IsUnsuccessPage.Value)
                    {
                        //Eligible Error
                        if (response.ErrorCode.Equals("00070", StringComparison.OrdinalIgnoreCase))
                        {
                            // Analytics names strip spaces and underscores from the English
                            // destination name, so "Home Care_Plus" becomes "HomeCarePlusPayment".
                            await PrinoMex.Current.PostPageView("MarketPlaceErrorIneligibleAccount",
                                $"{response.ToAccNameEN.Replace(" ", "").Replace("_", "")}Payment");
                            PrinoMex.Current.PostEvent($"{response.ToAccNameEN.Replace(" ", "").Replace("_", "")}Payment", "MarketPlaceError",
                                "IneligibleAccount");
                        }

                        // For these two codes the event's label is the server's own error message.
                        if (response.ErrorCode.Equals("M0490", StringComparison.OrdinalIgnoreCase) || response.ErrorCode.Equals("M0475", StringComparison.OrdinalIgnoreCase))
                        {
                            await PrinoMex.Current.PostPageView("MarketPlaceErrorPurchaseNotSuccess", $"{response.ToAccNameEN.Replace(" ", "").Replace("_", "")}Payment");
                            PrinoMex.Current.PostEvent($"{response.ToAccNameEN.Replace(" ", "").Replace("_", "")}Payment", "MarketPlaceError", response.ErrorMessage);
                        }

                        // Runs for every IsUnsuccessPage error, whether or not one of the
                        // analytics branches above matched, and replaces the navigation stack with
                        // the unsuccessful page.
                        Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(response, true)); });

                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => { await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, response); });
                    }
                    return;
                }

                // On success the result page replaces the whole navigation stack, so the user
                // cannot navigate back to this confirmation page.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage,new MKPNewConfirmMKPPaymentPage(response,_fromAccount));
                });
                // Cleared only after a successful confirmation; the error paths above return
                // before reaching this line.
                PrinoMex.Current.MKP_TokenId = null;

                ConfirmButton.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // Removes the waiting sign in case the exception was thrown between showing and
                // removing it around one of the server calls.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
        }        
    }
}
