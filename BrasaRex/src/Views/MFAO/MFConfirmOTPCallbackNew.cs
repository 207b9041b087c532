/*
 * Default callback for the OTP confirmation page. Each hook is virtual and does nothing here, so a
 * subclass overrides only the steps it needs.
 */
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.ExtendedXF;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO.OTP;
using BrasaRex.webservice;
using BrasaRex.DTO;
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.Views.MFAO
{
    public class MFConfirmOTPCallbackNew
    {
        /// <summary>
        /// The reference number and code go unchecked; an already completed true is returned.
        /// </summary>
        public virtual Task<bool> OnConfirmOTP(MFConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            return Task.FromResult(true);
        }

        public virtual void OnLoadPage(MFConfirmOTPNewPage page, MFOTPBox otpBox, SyrorelBackNavigationBar NavBack)
        {

  
        }
    
        /// <summary>
        /// This overload also receives the label that shows the mobile number.
        /// </summary>
        public virtual void OnLoadPage(MFConfirmOTPNewPage page, MFOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
        {

        }

        public virtual void OnBackNaviagePage(MFConfirmOTPNewPage page)
        {
    
        }

        public virtual void OnAppearing(MFConfirmOTPNewPage page)
        {

        }
        public virtual void OnDisappearing(MFConfirmOTPNewPage page)
        {

        }
        public virtual void OnActionClick(MFConfirmOTPNewPage page)
        {
        }
        public virtual void OnChangeMobileClick(MFConfirmOTPNewPage page)
        {
        }
    }
}
