/*
 * Handles the buttons of the terms page shown before applying for auto pay. Agreeing records an
 * event through SAL.PrinoMex, opens a TransferPage that starts at source-account selection with
 * ApplyAutoPayTransferPageCallback driving the flow, and then removes the terms page from the
 * navigation stack. Disagreeing or closing pops the page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Transfer;
using BrasaRex.Resources;
using BrasaRex.Services;

namespace BrasaRex.Views.Apply.AutoPay
{
    public class ApplyAutoPayTermCallback : TermandConditionsPageCallBack
    {
        /// <summary>
        /// Set on the first agree tap and never reset. Later taps still record the event but return
        /// before opening a second transfer page.
        /// </summary>
        bool agreed = false;

       

        public async override void AgreeButtonClick(TermandConditionsPage page)
        {
            SAL.PrinoMex.Current.EvdemexEvent("autudebit.accept", "Auto debit", "", "Accept team&condition on auto debit flow", DateTime.Now);

            if (agreed) return;
            agreed = true;

            TransferPage transferPage = new TransferPage
            (
                pageTitle: ApplyResources.apply_autopay_title,
                backButtonLabel: StringResources.button_back,
                fromAccount: null,
                toAccount: null,
                amount: null,
                callback: new ApplyAutoPayTransferPageCallback(),
                initialState: TransferPage.TransferPageState.SelectFromAccount,
                minimumState: TransferPage.TransferPageState.SelectFromAccount
            );

            // The terms page is removed only after the push completes. Going back from the
            // transfer page then skips the terms page.
            await NavigationUtils.PushPageWithoutTabBar(page, transferPage);

            // remove this page from stack.
            NavigationPage mainPage = Application.Current.MainPage as NavigationPage;
            // If MainPage is not a NavigationPage, the terms page stays on the stack.
            if (mainPage != null)
            {
                mainPage.Navigation.RemovePage(page);
            }

        }

        public override void DisagreeButtonClick(TermandConditionsPage page)         
        {
            ExtentionStaticClass.PopPage(page);          

        }

        public override void CloseButtonClick(TermandConditionsPage page)
        {
            ExtentionStaticClass.PopPage(page);
        }
    }
}
