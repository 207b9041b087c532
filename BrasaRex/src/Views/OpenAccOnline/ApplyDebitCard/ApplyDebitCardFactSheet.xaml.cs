/*
 * Shows a debit card fact sheet and, once the user agrees, passes the stored customer info to a
 * terms-and-conditions page. The constructor posts a page view unless the app is in the
 * replace-card flow, keeps the customer entity, hides the navigation bar and loads the XAML.
 * Agreeing may first update a deferred deep-link campaign status before pushing the terms page,
 * and the indicator stops whether the web view loads or fails.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Services;
using BrasaRex.Views.Login;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.Views.TermandConditions;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyDebitCardFactSheet : ContentPage
    {
        JHWValidateCustomerInfoEntity _customerInfo;
        public ApplyDebitCardFactSheet(JHWValidateCustomerInfoEntity validateCustomerInfo)
        {
            if (!PrinoMex.Current.IsReplaceDCardFlow)
            {
                Track();
            }

            _customerInfo = validateCustomerInfo;

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        public async void AgreeButtonClicked(object sender, EventArgs args)
        {
            if (PrinoMex.Current.IsDeferredDeepLink)
            {
                // This is awaited, so the campaign status update finishes before the terms page is
                // pushed.
                await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID, PrinoMex.Current.JHWTransactionID.ToString(), DeferredDeeplink.DeeplinkStatus.ApplyDebit);
            }


            await NavigationUtils.PushPageWithoutTabBar(this,
                new TermandConditionsPage(DTO.SubTypeTermandConditions.ApplyDebitCard,
                new ApplyDebitCardTermCallBack(_customerInfo),
                true, JHWResources.card_apply_header_term));

        }

        public void CancelButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception from popping is swallowed, and the page then stays where it is.
                NavigationUtils.PopPage(this);
            }
            catch (Exception) { }
        }

        void Track()
        {
            // A flow value other than existing or new customer posts no page view.
            if (PrinoMex.Current.JHWFlow == (int)JHWFlowEnum.ExistingCustomer)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitFactsheet", "JHApplyDebit_ExistCust");
            }
            else
            {
                if (PrinoMex.Current.JHWFlow == (int)JHWFlowEnum.NewCustomer)
                {
                    PrinoMex.Current.PostPageViewJadhai("JHDebitFactsheet", "JHApplyDebit_NewCust");
                }
            }
        }

        public void OnLoadFinished(object sender, EventArgs args)
        {
            Indicator.IsRunning = false;
        }

        private void WebViewImageProduct_OnLoadError(object sender, EventArgs e)
        {
            // Load errors also stop the indicator, so it does not keep spinning.
            Indicator.IsRunning = false;
        }
    }
}
