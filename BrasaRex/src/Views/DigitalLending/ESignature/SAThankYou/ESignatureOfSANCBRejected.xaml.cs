/*
 * Shows the page for a digital lending application that has been rejected, identified by the id
 * and new-app flag passed to the constructor. It hides the navigation bar and logs a page view
 * each time it appears. The device back button does nothing, so users leave through the on-screen
 * buttons: pop back, open the application status page, or go to the overview page. Every handler
 * passes exceptions to Helper.DebugError instead of letting them escape.
 */
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature.SAThankYou
{
    /// <summary>
    /// Reject กู้
    /// <para>E-Signature / SA Thank You / NCB Rejected</para>
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureOfSANCBRejected : ContentPage
    {
        /// <summary>
        /// Held only so it can be passed on to ESignatureApplicationStatus.
        /// </summary>
        private string _dglAppId;
        private bool _isNewApp;

        public ESignatureOfSANCBRejected(string dglAppId, bool isNewApp)
        {
            try
            {
                _dglAppId = dglAppId;
                _isNewApp = isNewApp;
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // Bindings in the XAML resolve against this page's own members.
                BindingContext = this;
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                this.Title = "NCBRejected";
                IFinHelper.TagPostPageView(this, null);
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        //ปิดปุ่ม back ที่มือถือ
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the device back button never leaves
            // this page.
            return true;
        }

        private async void BackButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // The await sits inside try because an exception escaping an async void handler
                // would not reach any caller.
                await NavigationUtils.PopPage(this);
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void GotoCheckStatusButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureApplicationStatus(_dglAppId, _isNewApp));
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void GotoHomeButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // The tap is tagged before navigating, so it is recorded even if navigation
                // throws.
                IFinHelper.TagPostEvent("ClickIFinSuccess", BrasaRex.Resources.IFinResources.esig_sa_thankyou_ncb_rejected_btn_home);
                NavigationUtils.GoToOverviewPage();
                // This page is removed after the overview navigation starts, so it is not left in
                // the stack.
                Navigation.RemovePage(this);
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
