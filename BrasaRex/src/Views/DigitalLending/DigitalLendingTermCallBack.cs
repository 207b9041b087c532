/*
 * Connects a terms-and-conditions page to one consent checkbox on the register confirm page. It is
 * created with a term kind and the confirm page. Agree or disagree sets the matching IsCheckBox
 * flag on that page to true or false, and for three of the four terms it also calls the matching
 * UpdateAgreeButton method. A waiting sign covers the terms page while the flag changes. The sign
 * is removed and the modal popped in finally, so the terms page closes even if an update throws.
 */
using BrasaRex.LIB;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending
{
    class DigitalLendingTermCallBack : TermandConditionsPageCallBack
    {

        /// <summary>
        /// Chooses which checkbox flag and update method the buttons act on.
        /// </summary>
        private DigitalLendingTerm Type { get; set; }

        private DigitalLendingOfRegisterDetailConfirmPage MyPage { get; set; }

        private HybridWebView MyWebView { get; set; }

        public DigitalLendingTermCallBack(DigitalLendingTerm type, DigitalLendingOfRegisterDetailConfirmPage mypage)
        {
            // Any exception while storing the arguments is logged through Helper.DebugError rather
            // than thrown.
            try
            {
                Type = type;
                MyPage = mypage;
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Marks the chosen term as agreed. NCBConsent only sets IsCheckBox3 and calls no update
        /// method. A Type outside the four cases changes nothing but still closes the page.
        /// </summary>
        public override async void AgreeButtonClick(TermandConditionsPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                switch (Type)
                {
                    case DigitalLendingTerm.InterestRateAndFeesDetails:
                        MyPage.IsCheckBox1 = true;
                        MyPage.UpdateAgreeButton1();
                        break;
                    case DigitalLendingTerm.NCBConsent:
                        MyPage.IsCheckBox3 = true;
                        break;
                    case DigitalLendingTerm.CreditInformationDisclosureConsent:
                        MyPage.IsCheckBox4 = true;
                        MyPage.UpdateAgreeButton4();
                        break;
                    case DigitalLendingTerm.CreditRiskModels:
                        MyPage.IsCheckBox5 = true;
                        MyPage.UpdateAgreeButton5();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Removing the sign and closing run whether or not the switch threw.
                FullWaitingSign.RemoveWaitingSign(page);
                await page.Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Does the reverse of AgreeButtonClick by clearing the same flags. Here PopModalAsync is
        /// not awaited, so the method returns before the modal finishes closing.
        /// </summary>
        public override void DisagreeButtonClick(TermandConditionsPage page)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                switch (Type)
                {
                    case DigitalLendingTerm.InterestRateAndFeesDetails:

                        MyPage.IsCheckBox1 = false;
                        MyPage.UpdateAgreeButton1();
                        break;
                    case DigitalLendingTerm.NCBConsent:
                        MyPage.IsCheckBox3 = false;
                        break;
                    case DigitalLendingTerm.CreditInformationDisclosureConsent:
                        MyPage.IsCheckBox4 = false;
                        MyPage.UpdateAgreeButton4();
                        break;
                    case DigitalLendingTerm.CreditRiskModels:
                        MyPage.IsCheckBox5 = false;
                        MyPage.UpdateAgreeButton5();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(page);
                page.Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Dismisses the terms page without touching any checkbox, so the previous state is kept.
        /// </summary>
        public override async void CloseButtonClick(TermandConditionsPage page)
        {
            await page.Navigation.PopModalAsync();
        }

        public override void OnLoadPage(ContentPage page, HybridWebView webView)
        {
            // Dynamic height is enabled before the base handler runs, then the web view is stored.
            webView.DynamicHeight = true;
            base.OnLoadPage(page, webView);
            MyWebView = webView;
        }
    }
}
