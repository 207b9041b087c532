/*
 * Handles the three terms-and-conditions buttons for this flow. Agreeing opens a transfer page
 * that starts at from-account selection and uses the NCB transfer callback. The terms page is then
 * removed from the main navigation stack. Disagreeing or closing pops the terms page.
 */
using System;
using Xamarin.Forms;
using BrasaRex.Services;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Resources;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Transaction;

namespace BrasaRex.Views.Apply.NCB
{
    public class ApplyNcbTermCallback : TermandConditionsPageCallBack
    {
        /// <summary>
        /// Set on the first agree and never reset, so each callback instance starts the transfer
        /// page at most once, even after repeated taps.
        /// </summary>
        bool agreed;

        public override async void AgreeButtonClick(TermandConditionsPage page)
        {
            if (agreed)
            {
                return;
            }

            agreed = true;

            TransferPage nextPage = new TransferPage(
                pageTitle: ApplyResources.apply_ncb_title,
                backButtonLabel: StringResources.button_back,
                fromAccount: null,
                toAccount: null,
                amount: null,
                callback: new ApplyNcbTransferPageCallback(),
                initialState: TransferPage.TransferPageState.SelectFromAccount,
                minimumState: TransferPage.TransferPageState.SelectFromAccount
            );

            // Terms page is removed only after the push completes, and only when the main page is
            // a NavigationPage, so going back from the transfer page skips it.
            await NavigationUtils.PushPageWithoutTabBar(page, nextPage);
            if (Application.Current.MainPage is NavigationPage nvp)
            {
                nvp.Navigation.RemovePage(page);
            }
        }

        public override void DisagreeButtonClick(TermandConditionsPage page)
        {
            page.PopPage();
        }

        public override void CloseButtonClick(TermandConditionsPage page)
        {
            page.PopPage();
        }
    }
}
