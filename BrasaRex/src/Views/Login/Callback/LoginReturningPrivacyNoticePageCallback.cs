/*
 * Handles the privacy notice shown on a returning login. Back and OK both push the given MainPage
 * in place of the notice and select the Overview tab, and isPushedToMainPage limits this to once
 * per instance.
 */
using BrasaRex.Services;
using BrasaRex.Views.Overview;
using BrasaRex.Views.PDPA;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Login.Callback
{
    public class LoginReturningPrivacyNoticePageCallback : IPrivacyNoticePageCallback
    {
        private readonly MainPage mainPage;
        private bool isPushedToMainPage;

        public LoginReturningPrivacyNoticePageCallback(MainPage mainPage)
        {
            this.mainPage = mainPage;
        }

        public Task OnBackClicked(Page currentPage)
        {
            return GoToMainPage(currentPage);
        }

        public Task OnOkClicked(Page currentPage)
        {
            return GoToMainPage(currentPage);
        }

        private async Task GoToMainPage(Page currentPage)
        {
            // Once the push has completed, any further Back or OK taps do nothing.
            if (!isPushedToMainPage)
            {
                Custom.FullWaitingSign.ShowWaitingSign(currentPage);
                await NavigationUtils.PushAndRemoveCurrentPage(currentPage, mainPage);
                NavigationUtils.SetSelectedMainTab(NavigationUtils.Tabs.OverviewTab);
                isPushedToMainPage = true;
            }
        }
    }
}
