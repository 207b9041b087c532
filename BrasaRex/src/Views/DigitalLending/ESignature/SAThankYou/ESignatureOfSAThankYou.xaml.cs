/*
 * Shows the thank-you page after an e-signature loan application. It sends a general analytics
 * event and a Facebook event once when the page is built, and tags a page view each time the page
 * appears. From here the user can go to the application status page or back home. The constructor
 * stores the application id, the new-app flag and the flow tag that the later handlers and
 * analytics read. Each handler passes its errors to Helper.DebugError, and a failure while going
 * home also returns to the login page.
 */
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.SAL;
using System;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature.SAThankYou
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureOfSAThankYou : ContentPage
    {
        private string _dglAppId;
        private bool _isNewApp;

        /// <summary>
        /// Flow tag used for page-view tagging and for choosing the Facebook customer type; it
        /// stays null when the caller omits it.
        /// </summary>
        private string _currentFlowTag = null;

        public ESignatureOfSAThankYou(string dglAppId, bool isNewApp, string currentFlowTag = null)
        {
            try
            {
                _dglAppId = dglAppId;
                _isNewApp = isNewApp;

                _currentFlowTag = currentFlowTag;

                // The fields are assigned before analytics run, because SendFbAnalyticsEvent reads
                // _currentFlowTag.
                InitializeComponent();
                SendEventToAnalytics();
                NavigationPage.SetHasNavigationBar(this, false);
                // The page binds to itself, so XAML bindings resolve against this page's own
                // members.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                Title = "LoanApplySuccess";

                // Runs on every appearance, so coming back from the status page tags the view
                // again.
                IFinHelper.TagPostPageView(this, _currentFlowTag);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Disallow back button in this page
            return true;
        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Services.NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        async void GotoCheckStatusButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                // The status page receives the same application id and new-app flag that this page
                // was given.
                await Services.NavigationUtils.PushPageWithoutTabBar(this, new ESignatureApplicationStatus(_dglAppId, _isNewApp));

                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        async void GotoHomeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                IFinHelper.TagPostEvent(
                    "ClickIFinSuccess", 
                    BrasaRex.Resources.IFinResources.esig_sa_thankyou_btn_home
                );

                // If the main page is already the stack root, the shared utility decides between
                // overview and login; otherwise a new main page replaces the stack from index 0.
                if (Navigation.NavigationStack[0] is BrasaRex.Views.Overview.MainPage)
                {
                    Services.NavigationUtils.GoToOverviewPageOrLoginPage();
                }
                else
                {
                    //Go to main page directly
                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, Services.NavigationUtils.CreateMainPage(), 0);
                }

                // Drops this page after the navigation call, so it no longer stays in the
                // navigation stack.
                Navigation.RemovePage(this);
                

                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);

                await Services.LoginLogoutUtils.BackToLoginPage();
            }
        }

        private void SendEventToAnalytics()
        {
            //Send Analytics
            string eventCategory = "syrorel_apply_loan";
            string eventAction = "syrorel_apply_loan_success";
            string eventLabel = "syrorel_apply_loan";
            // The three strings are passed in category, action, label order.
            PrinoMex.Current.SendAnalyticsEvent(eventCategory, eventAction, eventLabel);

            SendFbAnalyticsEvent();
        }

        private void SendFbAnalyticsEvent()
        {
            string customerType = "ifin_ext_customer";
            string fbAction = "subscribe";
            string eventLabel = "syrorel_apply_loan_success";

            // Only the exact, case-sensitive tag "iFINNEW" gives "ifin_new_customer". A null tag
            // or any other tag, such as "ifinnew", keeps "ifin_ext_customer".
            if (_currentFlowTag == "iFINNEW")
            {
                customerType = "ifin_new_customer";
            }

            PrinoMex.Current.SendFbAnalyticsEvent(fbAction, eventLabel, customerType);
        }
    }
}
