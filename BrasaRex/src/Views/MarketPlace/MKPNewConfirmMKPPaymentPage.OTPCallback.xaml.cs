/*
 * Confirms a marketplace payment once the user enters a one-time password: it sends the password
 * and the transaction memo to either the credit-card or the account confirmation call, with a
 * waiting indicator shown during the request, then routes the result. On success the navigation
 * stack is replaced by a new MKPNewConfirmMKPPaymentPage built from the response and the source
 * account. Every failure path shows an alert, an error dialog or a result page and clears the
 * entered OTP. The partial page class declared here adds no members.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TransactionLimit;
using BrasaRex.Resources;

namespace BrasaRex.Views.MarketPlace
{
    public partial class MKPNewConfirmMKPPaymentPage : ContentPage
    {
    }

    /// <summary>
    /// Keeps the transaction, source account and card flag from construction for use when the OTP
    /// is confirmed.
    /// </summary>
    public class MKPOTPCallback : ConfirmOTPCallbackNew
    {
        private TransactionEntity _transaction;
        private AccountEntity _fromAccount;
        /// <summary>
        /// Selects which confirmation call is made; it defaults to false, the account payment call.
        /// </summary>
        private bool _isCreditCardPayment;

        public MKPOTPCallback(TransactionEntity transaction, AccountEntity fromAccount, bool isCreditCardPayment = false)
        {
            _transaction = transaction;
            _fromAccount = fromAccount;
            _isCreditCardPayment = isCreditCardPayment;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns true only when a non-null, non-error response arrives; every other path,
        /// including exceptions, returns false. UI work is queued on the main thread, so the value
        /// is returned before the navigation or dialogs have finished.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            TransactionEntity response = null;

            try
            {
                FullWaitingSign.ShowWaitingSign(page);

                if (_isCreditCardPayment)
                    response = await PrinoMex.Current.Connection.ConfirmMarketPlacePaymentWithCRCard(otpPasword, _transaction.Memo);
                
                else
                    response = await PrinoMex.Current.Connection.ConfirmMarketPlacePayment(otpPasword, _transaction.Memo);
                
                // The indicator is removed before the response is checked, so it is gone on every
                // normal path; exceptions thrown earlier reach the catch block, which removes it
                // instead.
                FullWaitingSign.RemoveWaitingSign(page);

                if (response == null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                        page.ClearOTP();
                    });
                    return false;
                }

                if (response.IsError())
                {
                     // These three codes lead to a generic unsuccessful-transaction page that
                     // shows the server's error message with a failure image, rather than to the
                     // error dialog.
                     if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522" || response.ErrorCode == "M0537")
                    {
                        var textTitle = TransactionLimitResources.content_unsuccessful_transaction;
                        var textDetail = response.ErrorMessage;
                        var showImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png", sourceAssembly: null);
 
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransactionCorrectPage(textTitle, textDetail, showImage));
                            page.ClearOTP();
                        });
                        return false;
                    }
                    else if(response.IsUnsuccessPage == true)
                    {
                        // The analytics key is ToAccNameEN with spaces and underscores removed,
                        // plus "Payment"; for example, "Shop A_B" becomes "ShopABPayment". Code
                        // 00070 logs the fixed label IneligibleAccount.
                        if (response.ErrorCode.Equals("00070", StringComparison.InvariantCultureIgnoreCase))
                        {
                            await PrinoMex.Current.PostPageView("MarketPlaceErrorIneligibleAccount", response.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment");
                            PrinoMex.Current.PostEvent(response.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment", "MarketPlaceError", "IneligibleAccount");
                        }
                        // These codes log the server's error message as the event label, not a
                        // fixed label.
                        if (response.ErrorCode.Equals("M0490", StringComparison.InvariantCultureIgnoreCase) || response.ErrorCode.Equals("M0475", StringComparison.InvariantCultureIgnoreCase))
                        {
                            await PrinoMex.Current.PostPageView("MarketPlaceErrorPurchaseNotSuccess", response.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment");
                            PrinoMex.Current.PostEvent(response.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment", "MarketPlaceError", response.ErrorMessage);
                        } 

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The full response is handed to the unsuccessful page, so it can show
                            // the failure details.
                            await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(response, true));
                            page.ClearOTP();
                        });
                        return false;
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, response);
                            page.ClearOTP();
                        });
                        return false;
                    }
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new MKPNewConfirmMKPPaymentPage(response, _fromAccount));
                    // The stored marketplace token is cleared only after the navigation to the
                    // result page completes.
                    PrinoMex.Current.MKP_TokenId = null;
                }); 
                
                return true;

            }
            catch (Exception error)
            {
                FullWaitingSign.RemoveWaitingSign(page);
                // Errors from the request are shown on the OTP page itself, not on the
                // application's main page.
                Device.BeginInvokeOnMainThread(async () => {
                    await ErrorUtils.ShowErrorDialog(page, error);
                    page.ClearOTP();
                });
            }
            return false;
        }
    }
}
