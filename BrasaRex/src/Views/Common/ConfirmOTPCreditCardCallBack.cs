/*
 * Gives default hooks for the on-us credit card OTP page, using MFOTPBox for the code entry. The
 * three-argument OnLoadPage is the only hook with a side effect: it paints the page background
 * from an application resource.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.MFAO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Common
{
    public class ConfirmOTPCreditCardCallback
    {
        public virtual Task<bool> OnConfirmOTP(ConfirmOTPCreditCardOnUsPage page, string otpReferenceNo, string otpPasword)
        {
            return Task.FromResult(true);
        }

        public virtual void OnLoadPage(ConfirmOTPCreditCardOnUsPage page, MFOTPBox otpBox, SyrorelBackNavigationBar NavBack)
        {
            try
            {
                // Throws if Application.Current is null, the key is missing or the value is not a
                // Color; the empty catch swallows any of these, so the background stays unchanged.
                page.BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
            }
            catch
            {

            }
        }
        /// <summary>
        /// Unlike the three-argument overload, this one sets no background, so an override of it
        /// alone gets no colour.
        /// </summary>
        public virtual void OnLoadPage(ConfirmOTPCreditCardOnUsPage page, MFOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
        {

        }

        public virtual void OnBackNaviagePage(ConfirmOTPCreditCardOnUsPage page)
        {

        }

        public virtual void OnAppearing(ConfirmOTPCreditCardOnUsPage page)
        {

        }

        public virtual void OnDisappearing(ConfirmOTPCreditCardOnUsPage page)
        {

        }

        public virtual void OnActionClick(ConfirmOTPCreditCardOnUsPage page)
        {

        }

        public virtual void OnChangeMobileClick(ConfirmOTPCreditCardOnUsPage page)
        {

        }

    }
}
