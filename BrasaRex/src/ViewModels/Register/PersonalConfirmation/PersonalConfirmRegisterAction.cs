/*
 * Carries out the confirm step after personal details for product registrations. It asks the
 * service for an OTP reference using the entered email and profile image. A failure goes to the
 * unsuccessful-register page or an error dialog. On success it sets the verified customer as the
 * current profile account and pushes an OTP confirmation page whose callback carries the same
 * customer and product.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Register;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Register;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Register.PersonalConfirmation
{
    public class PersonalConfirmRegisterAction : IPersonalConfirmAction
    {
        /// <summary>
        /// Verified customer from the verify step, set as the profile account and passed to the OTP
        /// callback.
        /// </summary>
        private readonly CustInfoBusEntity custInfo;
        private readonly RegisterProduct product;
        /// <summary>
        /// Text shown as the note on the OTP page.
        /// </summary>
        private readonly string otpNote;

        public PersonalConfirmRegisterAction(CustInfoBusEntity custInfo, RegisterProduct product, string otpNote)
        {
            this.custInfo = custInfo;
            this.product = product;
            this.otpNote = otpNote;
        }

        public async Task ConfirmRegisterPersonal(Page page, RegisterPersonalViewModel personalViewModel)
        {
            var otpResult = await PrinoMex.Current.Connection.GetOTPRefRegister(personalViewModel.Param.Email, personalViewModel.ProfileImageBase64);
            // A null result and an error result both take the failure path.
            if (otpResult == null || otpResult.IsError())
            {
                // Only a result flagged as needing the unsuccessful page goes there; null and
                // other errors are logged and shown in a dialog.
                if (otpResult?.IsUnsuccessPage == true)
                {
                    await RegisterHelper.GoToRegisterUnsuccessfulPage(page, otpResult.ErrorCode, otpResult.ErrorMessage, product);
                    return;
                }

                RegisterAnalyticHelper.PostEventVerifyAccountInfoOrPersonalFail(product.ToRegisterType(), otpResult);
                await ErrorUtils.ShowErrorDialog(page, otpResult);
                return;
            }

            // The profile is only set after the OTP request succeeds, so a failure leaves the
            // current profile untouched.
            PrinoMex.Current.SetProfileAccountWithoutCustId(custInfo);

            var otpCallback = new RegisterOTPCallback(custInfo, product);
            // The OTP reference and mobile number come from the OTP result, and the note comes
            // from the constructor.
            var confirmOTPPage = new ConfirmOTPNewPageBuilder()
                .SetTitlePageHeader(StringResources.OTPPage_header_page)
                .SetOtpReference(otpResult.OTPRefNo)
                .SetCallback(otpCallback)
                .SetMode(SyrorelOTPBox.OTPFlow.Normal)
                .SetMobileNo(otpResult.MobileNo)
                .SetOtpNote(otpNote)
                .Build();

            await page.Navigation.PushAsync(confirmOTPPage);
        }
    }
}
