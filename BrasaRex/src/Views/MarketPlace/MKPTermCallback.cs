/*
 * Handles the buttons of a marketplace terms page in two stages. The first instance, built with
 * isConsent false, logs acceptance and opens a consent-subtype terms page. That page is given a
 * new instance of this class with isConsent true and the same url. The second instance records
 * consent against the page's version and logs an event. It then replaces the navigation stack with
 * the marketplace page for the url. Disagree and close both pop the page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;
using static BrasaRex.Views.TermandConditions.TermandConditionsPage;

namespace BrasaRex.Views.MarketPlace
{
    public class MKPTermCallback : TermandConditionsPageCallBack
    {
        /// <summary>
        /// Guards against repeated taps. In the consent stage it stays true, so later agree presses
        /// on that instance do nothing.
        /// </summary>
        bool agreed = false;
        public string _url;
        private bool _isConsent;

        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public MKPTermCallback(TransactionEntity transactionEntity, string url = null, bool isConsent = false) : base()
        {
            _isConsent = isConsent;
            _url = url;
        }

        public async override void AgreeButtonClick(TermandConditionsPage page)
        {
            if (agreed)
                return;
            agreed = true;

            if (_isConsent)
            {
                connection.AcceptTempAndCond(connection.CustomerID.ToCustMD5(), page.TCVersion, BrasaRex.DTO.ActivityType.MarketPay);
                var mKPPayment = new MKPViewAllPage((TransactionEntity)null, _url);
                PrinoMex.Current.PostEvent("MarketPlaceMainStore", "MarketPlaceTermMarketConsentAccept", "Y");
                await NavigationUtils.PushAndRemoveNavigationStack(page, mKPPayment);
            }
            else
            {
                // Cleared here so that pressing agree again on this page reopens the consent page.
                agreed = false;
                PrinoMex.Current.PostEvent("MarketPlaceMainStore", "MarketPlaceTermAndConAccept", "Y");
                await NavigationUtils.PushPageWithoutTabBar(page, new TermandConditionsPage(SubTypeTermandConditions.ConsentMKP, new MKPTermCallback(null, _url, true), navimode: NavigationBarMode.Close));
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
