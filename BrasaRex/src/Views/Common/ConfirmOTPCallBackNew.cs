/*
 * Supplies no-op default hooks for an OTP confirmation page, each taking the page as its first
 * argument, so a subclass overrides only the hooks it needs. OnConfirmOTP is the only hook with a
 * result: by default the confirmation succeeds.
 */
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Common
{
    public class ConfirmOTPCallbackNew
    {
        public virtual Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            // Returns an already-completed task, so awaiting the default never blocks and yields
            // true.
            return Task.FromResult(true);
        }

        public virtual void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack)
        {

        }
        /// <summary>
        /// Independent overload that also receives the mobile-number label; overriding either
        /// overload leaves the other empty.
        /// </summary>
        public virtual void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
        {

        }

        public virtual void OnBackNaviagePage(ConfirmOTPNewPage page)
        {

        }

        public virtual void OnAppearing(ConfirmOTPNewPage page)
        {

        }

        public virtual void OnDisappearing(ConfirmOTPNewPage page)
        {

        }

        public virtual void OnActionClick(ConfirmOTPNewPage page)
        {

        }

        public virtual void OnChangeMobileClick(ConfirmOTPNewPage page)
        {

        }
    }
}
