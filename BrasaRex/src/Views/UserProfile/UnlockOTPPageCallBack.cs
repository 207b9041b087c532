/*
 * Handles the unlock verification form. OnSubmitPage picks a connection verify call by account
 * flow (CASA, ZENVARO or BELNERIO) and by useCustIdMd5. On an error it marks the matching field in
 * red and shows an error dialog; on success it pushes a result page and sends 'unlock-otp-online'.
 * The state set by the menu callback that creates this object decides the back label and back
 * behaviour: 0 pops, 2 or any other value logs out and returns to login. Only in state 0 does the
 * form subscribe to 'unlock-otp-online' and 'unlock-otp-done', removing itself when either
 * arrives.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.UserProfile.UnlockOTP;

namespace BrasaRex.Views.UserProfile
{
    public class UnlockOTPPageCallBack : IUnlockOTPPageCallBack
    {
        private readonly int state;
        private readonly bool useCustIdMd5;
        /// <summary>
        /// The default is state 0 with the verify calls that take no customer hash.
        /// </summary>
        public UnlockOTPPageCallBack() : this(0, false)
        {
        }
        SyrorelConnection connection = PrinoMex.Current.Connection;
        public UnlockOTPPageCallBack(int state, bool useCustIdMd5 = false)
        {
            this.state = state;
            this.useCustIdMd5 = useCustIdMd5;
        }

        public override void OnLoadPage(ContentPage page, SyrorelBackNavigationBar NavBack, Label LblHeader)
        {
            base.OnLoadPage(page, NavBack, LblHeader);
            // The Settings label is the default; state 1 replaces it with a plain back label and
            // every other state keeps it.
            NavBack.Text = UserProfileResources.Setting_page_setting;
            // Only state 0 subscribes the removal handlers. In other states the form stays on the
            // stack under the result page.
            if (state == 0)
            {
                MessagingCenter.Subscribe<Object>(this, "unlock-otp-online", (obj) =>
                {
                    RemoveCurrnetPage(page);
                });
                MessagingCenter.Subscribe<Object>(this, "unlock-otp-done", (obj) =>
                {
                    RemoveCurrnetPage(page);
                });

            }
            else if (state == 1)
            {
                NavBack.Text = StringResources.button_back;
            }
        }
        /// <summary>
        /// State 0 pops with PopAsync; the two logout branches return the same page as a completed
        /// task. This method has no try block, so exceptions from the logout calls reach the
        /// caller.
        /// </summary>
        public override Task<Page> OnBackPage(ContentPage page)
        {
            if (state == 0)
            {
                return page.Navigation.PopAsync();
            }
            else if (state == 2)
            {
                Services.LoginLogoutUtils.LogOut(page, false);
                Services.LoginLogoutUtils.BackToLoginPage();
            }
            else
            {
                // ย้อนกลับไปหน้า LOGIN
                Services.LoginLogoutUtils.LogOut(page, true);
                Services.LoginLogoutUtils.BackToLoginPage();
            }
            return Task.FromResult(page as Page);
        }
        public override async Task OnSubmitPage(ContentPage page, Common.AccountFlow _flow, string ATMCardNo, string ATMPin, string AccountNo, DateTime? DateOfBirth, string CitizenID, string Passbook)
        {
            await NextStateFlow(page, _flow, ATMCardNo, ATMPin, AccountNo, DateOfBirth, CitizenID, Passbook);
        }

        /// <summary>
        /// This uses the same customer-hash fallback as the menu: the connection's hash first, then
        /// SyrorelIdentity's stored hash when that is blank.
        /// </summary>
        private async Task NextStateFlow(ContentPage page, Common.AccountFlow _flow, string ATMCardNo, string ATMPin, string AccountNo, DateTime? DateOfBirth, string CitizenID, string Passbook)
        {
            var custIdMd5 = PrinoMex.Current.Connection.CustomerID.ToCustMD5();
            if (custIdMd5.IsNullOrWhiteSpace() && !SyrorelIdentity.Current.CustIdMd5.IsNullOrWhiteSpace())
            {
                custIdMd5 = SyrorelIdentity.Current.CustIdMd5;
            }

            CustInfoEntity result = null;
            // CASA sends every card, PIN, account and identity field. ZENVARO sends the account
            // number, birth date and citizen ID. BELNERIO sends only the birth date and citizen
            // ID. Any other flow leaves result null.
            if (_flow == Common.AccountFlow.CASA)
            {
                if (useCustIdMd5)
                {
                    result = await connection.VerifyUnlockOTPByCustIdMd5(custIdMd5, ATMCardNo, ATMPin, AccountNo, DateOfBirth, CitizenID, Passbook);
                }
                else
                {
                    result = await connection.VerifyUnlockOTP(ATMCardNo, ATMPin, AccountNo, DateOfBirth, CitizenID, Passbook);
                }
            }
            else if (_flow == Common.AccountFlow.ZENVARO)
            {
                if (useCustIdMd5)
                {
                    result = await connection.VerifyUnlockOTPCreditCardByCustIdMd5(custIdMd5, AccountNo, DateOfBirth, CitizenID);
                }
                else
                {
                    result = await connection.VerifyUnlockOTPCreditCard(AccountNo, DateOfBirth, CitizenID);
                }
            }
            else if (_flow == Common.AccountFlow.BELNERIO)
            {
                if (useCustIdMd5)
                {
                    result = await connection.VerifyUnlockOTPAutoloanByCustIdMd5(custIdMd5, DateOfBirth, CitizenID);
                }
                else
                {
                    result = await connection.VerifyUnlockOTPAutoloan(DateOfBirth, CitizenID);
                }
            }

            string titleText = UserProfileResources.UnlockOTP_label_reset_success_online_titile;
            string detailText = UserProfileResources.UnlockOTP_label_reset_success_online_detail;
            ImageSource iconImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_success.png");

            if (result.IsError())
            {
                titleText = UserProfileResources.UnlockOTP_label_reset_failed_online_titile;
                detailText = result.ErrorMessage;
                iconImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_failed.png");
            }

            // Error codes M0017, M0016 and M0019 each turn one entry line red. The cast assumes
            // the page passed in is an UnlockOTPPage.
            if (result.IsError())
            {
                if (result.ErrorCode == "M0017")//Passbook
                {
                    ((UnlockOTPPage)page).LineColor_Passbook = ColorLineEntry.Red;
                }
                if (result.ErrorCode == "M0016")//CitizenID
                {
                    ((UnlockOTPPage)page).LineColor_CitizenID = ColorLineEntry.Red;
                }
                if (result.ErrorCode == "M0019")//DateOfBirth
                {
                    ((UnlockOTPPage)page).LineColor_DateOfBirth = ColorLineEntry.Red;
                }

                // The dialog is built from the result itself, and the form stays open so the user
                // can correct the fields.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Services.ErrorUtils.ShowErrorDialog(page, result);
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The success page gets an empty reference number, whereas the app-reference
                    // path in the menu passes result.RefNo.
                    var ResultAppFromPage = new Loan.LoanManageAccount.ResultAppFromPage(
                        result,
                         titleText,
                         detailText,
                         iconImage,
                         "",//Fee Amount
                         "",//ref no
                         new ResultPageCallback(state)
                     );
                    await page.Navigation.PushAsync(ResultAppFromPage);
                    // Sent after the push, so in state 0 this form and any submenu subscribed to
                    // 'unlock-otp-online' remove themselves from under the result page.
                    MessagingCenter.Send<Object>(this, "unlock-otp-online");
                });
            }
        }

        void RemoveCurrnetPage(ContentPage page)
        {
            page.Navigation.RemovePage(page);
        }
    }
}
