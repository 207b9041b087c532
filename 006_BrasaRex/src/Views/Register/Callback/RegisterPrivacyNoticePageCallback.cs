using BrasaRex.Views.Custom;
using BrasaRex.Views.PDPA;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Register.Callback
{
    public class RegisterPrivacyNoticePageCallback : IPrivacyNoticePageCallback
    {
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
            // Repeated OK taps while navigation is in progress are ignored, so only one consent or
            // registration page is pushed.
            if (isGoingToConsentPage)
            {
                return;
            }
            isGoingToConsentPage = true;
            FullWaitingSign.ShowWaitingSign(currentPage);
            await PDPAHelper.TryGoToRegisterConsentPageOrRegisterPage(currentPage);
            // If the navigation throws, the sign stays shown and the flag stays set, so later OK
            // taps do nothing.
            FullWaitingSign.RemoveWaitingSign(currentPage);
            isGoingToConsentPage = false;
        }
    }
}
