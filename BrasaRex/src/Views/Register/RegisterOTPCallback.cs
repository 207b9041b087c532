/*
 * Checks a registration OTP with the server and routes the user onward. The product decides which
 * server check runs. On success, the next page is pushed and the OTP page leaves the stack. On
 * failure, the user sees either an unsuccessful-registration page or an error dialog. A
 * full-screen waiting sign is shown before the call and removed on the main thread after each
 * branch's navigation or dialog. For other products, the returned account list is stored on the
 * customer object, and card face images are fetched into a static field of
 * NewOverviewGridContentView.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using Xamarin.Forms;

namespace BrasaRex.Views.Register
{
    /// <summary>
    /// OTP step of registration; loan customers (BELNERIO) continue to PIN setup, and others
    /// continue to account selection.
    /// </summary>
    public class RegisterOTPCallback : ConfirmOTPCallbackNew
    {
        private readonly CustInfoBusEntity cust;
        private readonly RegisterProduct registerProduct;

        public RegisterOTPCallback(CustInfoBusEntity cust, RegisterProduct registerProduct)
        {
            this.cust = cust;
            this.registerProduct = registerProduct;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            // Pops only when the stack holds pages, and the pop is not awaited.
            if(page.Navigation.NavigationStack.Count > 0)
                page.Navigation.PopAsync();
        }

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            var result = await CheckOTPRegister(page, otpReferenceNo, otpPasword, cust);
            // A false result, from an error dialog or an exception, clears the entered digits. A
            // true result after an unsuccessful-page redirect leaves them in place.
            if (!result)
            {
                page.ClearOTP();
            }
            return result;
        }

        public async Task<bool> CheckOTPRegister(ContentPage page, string otpReferenceNo, string otpPasword, CustInfoBusEntity cust)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                if (registerProduct == RegisterProduct.BELNERIO)
                {
                    // ConfigureAwait(false) lets the rest of the method run off the UI thread.
                    // That is why every page and waiting-sign change below is posted with
                    // BeginInvokeOnMainThread.
                    var result = await PrinoMex.Current.Connection.CheckOTPRegisterBELNERIO(new string[] { otpReferenceNo, otpPasword }).ConfigureAwait(false);
                    if (result == null || result.IsError())
                    {
                        return HandleError(page, result);
                    }
                    else
                    {
                        // The set-PIN callback carries the product forward, so the later set-PIN
                        // and confirm-PIN screens post analytics and register for the same
                        // product.
                        var setPinCallback = new RegisterSetPinCallback(registerProduct);
                        var onAppearingCallback = RegisterAnalyticHelper.GetPostPagePinInstructionAction(registerProduct);
                        var nagviationParam = new NavigationParam() { IsRemoveCurrentPage = true };
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.GoToPinInstructionPage(page, setPinCallback, onAppearingCallback, nagviationParam);
                            FullWaitingSign.RemoveWaitingSign(page);
                        });
                        return true;
                    }
                }
                else
                {
                    var result = await PrinoMex.Current.Connection.CheckOTPRegister(new string[] { otpReferenceNo, otpPasword }).ConfigureAwait(false);
                    if (result == null || result.IsError())
                    {
                        return HandleError(page, result);
                    }
                    else
                    {
                        // Card faces are fetched before the account list is stored on cust. Both
                        // are therefore set before the next page is built.
                        await LoadCardFaceRegister(result);
                        cust.AccountList = result;
                        Xamarin.Forms.Page nextPage;
                        // Two or more accounts lead to a selection page. One account, none, or a
                        // null list go straight to confirmation. For example, an Account.Count of
                        // 1 picks ConfirmAccountRegister.
                        if (result.Account != null && result.Account.Count > 1)
                        {
                            nextPage = new RegisterSelectAccount(cust, registerProduct);
                        }
                        else
                        {
                            nextPage = new ConfirmAccountRegister(cust, registerProduct, RegisterResources.H_SelectProduce);
                        }
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(nextPage);
                            FullWaitingSign.RemoveWaitingSign(page);
                            // The OTP page is removed only after the push, so going back from the
                            // next page skips the used OTP screen.
                            page.Navigation.RemovePage(page);
                        });
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // An exception from the server calls or the card face fetch only hides the waiting
                // sign. No message is shown, and false is returned.
                Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(page));
                return false;
            }
        }

        public override void OnAppearing(ConfirmOTPNewPage page)
        {
            RegisterAnalyticHelper.PostPageConfirmOtp(registerProduct);
        }

        private bool HandleError(ContentPage page, BaseEntity result)
        {
            // When IsUnsuccessPage is true, the method returns true, so OnConfirmOTP keeps the
            // digits while the unsuccessful page opens. A null result falls to the dialog branch
            // and is passed on as null.
            if (result != null && result.IsUnsuccessPage == true)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await RegisterHelper.GoToRegisterUnsuccessfulPage(page, result.ErrorCode, result.ErrorMessage, registerProduct);
                    FullWaitingSign.RemoveWaitingSign(page);
                });
                return true;
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(page, result);
                    FullWaitingSign.RemoveWaitingSign(page);
                });
                return false;
            }
        }

        async private Task LoadCardFaceRegister(AccountList result)
        {
            // Joins the account numbers with '|' and trims the trailing one. For example, accounts
            // 111 and 222 give "111|222". With no accounts, accountList stays null and no images
            // are fetched, yet cardFaceFromRegister is still set to true.
            string accountList = null;

            if (result.Account != null)
            foreach (var account in result.Account)
            {
                accountList = accountList + account.AccNo + "|";
            }

            accountList = accountList?.TrimEnd(new char[] { '|' });
            RegisterHelper.cardFaceFromRegister = true;
            if (accountList != null)
            {
                NewOverviewGridContentView.cardFaceList = await PrinoMex.Current.Connection.GetCardFaceImageForRegister(accountList).ConfigureAwait(false);
            }
        }
    }
}
