/*
 * Confirms an OTP for the change-mobile flow. It keeps the flow, register type and messaging tag
 * given at construction and passes them, together with the OTP reference and password, to
 * TransactionUtil.ExecuteChangeMobileNo. If that call fails, the entered OTP is cleared.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.UserProfile.ChangeMobile
{
    public class ChangeMobileOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// registerType and the messaging tag are optional; when left null they are passed on
        /// unchanged.
        /// </summary>
        public ChangeMobileOTPCallback(EditMobilePage.ChangeMobileFlow flow, RegisterType? registerType = null, string changeMobileOnSubmitMessagingTag = null)
        {
            this.flow = flow;
            this.registerType = registerType;
            this.changeMobileOnSubmitMessagingTag = changeMobileOnSubmitMessagingTag;
        }

        private readonly EditMobilePage.ChangeMobileFlow flow;

        private readonly RegisterType? registerType;

        private readonly string changeMobileOnSubmitMessagingTag;

        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
        {
            // The callback passes itself along as well, so ExecuteChangeMobileNo gets this
            // instance together with the stored flow data.
            var isSuccess = await TransactionUtil.ExecuteChangeMobileNo(page, otpReferenceNo, otpPassword, this.flow, this.registerType, this, changeMobileOnSubmitMessagingTag);

            if (isSuccess == false)
            {
                // Clearing the code on failure lets the user type a new OTP on the same page.
                page.ClearOTP();
            }

            return isSuccess;
        }

        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }
    }
}
