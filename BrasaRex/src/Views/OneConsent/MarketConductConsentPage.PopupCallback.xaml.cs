/*
 * Decides whether the overview page should show a consent popup, shows it, and records that it was
 * shown. CheckShouldShowPopup asks PrinoMex.Current.Connection through ShowPopupConsent, ShowPopup
 * pushes a new MarketConductConsentPage onto the Rg popup stack, and StampDisplay reports the
 * display back through StampShowPopupConsent.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Themes;
using BrasaRex.Views.Overview;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OneConsent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarketConductConsentPage : Rg.Plugins.Popup.Pages.PopupPage
    {
    }

    public class MarketConductPopupCallback : IOverviewPagePopupCallback
    {
        public string PopupId
        {
            get
            {
                return "2";
            }
        }

        public bool IsWaitingShowPopup
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Read once per callback instance through DependencyService; ShowPopup passes it to
        /// PushAsync to turn the push animation on or off.
        /// </summary>
        private readonly bool isAnimationEnabled = DependencyService.Get<IAnimationService>().IsAnimationEnabled();

        public async Task<bool> CheckShouldShowPopup()
        {
            ResultEntity result = await PrinoMex.Current.Connection.ShowPopupConsent().ConfigureAwait(continueOnCapturedContext: false);

            // A missing or error result counts as "don't show", so a failed check hides the popup
            // instead of failing the caller.
            if (result == null || result.IsError())
            {
                return false;
            }
            else
            {
                return result.Result;
            }
        }

        public async Task<ResultEntity> StampDisplay()
        {
            return await PrinoMex.Current.Connection.StampShowPopupConsent().ConfigureAwait(continueOnCapturedContext: false);
        }

        public Task ShowPopup(Page mainPage)
        {
            // Each call builds a fresh consent page, so calling twice pushes two popups.
            return PopupNavigation.Instance.PushAsync(new MarketConductConsentPage(), isAnimationEnabled);
        }
    }
}
