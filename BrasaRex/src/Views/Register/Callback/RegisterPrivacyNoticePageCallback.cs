/*
 * Handles the registration privacy notice page's buttons. Back pops the current page. OK shows a
 * full-screen waiting sign and lets PDPAHelper move to the register consent page or the register
 * page.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.PDPA;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Register.Callback
{
    public class RegisterPrivacyNoticePageCallback : IPrivacyNoticePageCallback
    {
        /// <summary>
        /// Set while a navigation is being awaited, so repeated OK taps return at once instead of
        /// starting a second navigation.
        /// </summary>
        bool isGoingToConsentPage = false;
        public Task OnBackClicked(Page currentPage)
        {
            return ExtentionStaticClass.PopPage(currentPage);
        }

        public Task OnOkClicked(Page currentPage)
        {
            return GoToConsentPage(currentPage);
        }

        async Task GoToConsentPage(Page currentPage)
        {
            if (isGoingToConsentPage)
            {
                return;
            }
            isGoingToConsentPage = true;
            try
            {
                FullWaitingSign.ShowWaitingSign(currentPage);
                await PDPAHelper.TryGoToRegisterConsentPageOrRegisterPage(currentPage);
            }
            finally
            {
                // The sign is removed and the flag cleared even if the navigation throws, so later
                // OK taps work again.
                FullWaitingSign.RemoveWaitingSign(currentPage);
                isGoingToConsentPage = false;
            }
        }
    }
}
