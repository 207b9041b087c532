/*
 * A page titled "ESigNotPass" that stores an application id and a new-app flag from its
 * constructor and passes them on to the status page. It hides the navigation bar, records a page
 * view each time it appears, and ignores the hardware back button. Its three buttons pop back,
 * replace the stack with the status page, or go to the overview page and remove this page. Every
 * handler catches exceptions and logs them through Helper.DebugError instead of rethrowing.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.DigitalLending.IFin.IFinHelper;

namespace BrasaRex.Views.DigitalLending.ESignature.SAThankYou
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureOfSAESigNotPass : ContentPage
    {
        #region Members
        /// <summary>
        /// Kept only so GotoCheckStatusButton_Clicked can pass it to ESignatureApplicationStatus.
        /// </summary>
        private string _dglAppId = string.Empty;
        private bool _isNewApp = false;
        #endregion

        #region Constructors
        public ESignatureOfSAESigNotPass(string dglAppId, bool isNewApp)
        {
            try
            {
                this._dglAppId = dglAppId;
                this._isNewApp = isNewApp;

                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // The page is its own binding source, so XAML bindings resolve against members of
                // this class.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region OnAppearing
        protected override void OnAppearing()
        {
            try
            {
                #region Set Title
                // The title is set on every appearance, before the page-view tag is posted.
                Title = "ESigNotPass";
                #endregion
                TagPostPageView(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region OnBackButtonPressed
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page stays put and
            // BackButton_Clicked is the only backward path.
            return true;
        }
        #endregion

        #region BackButton_Clicked
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

        }
        #endregion

        #region GotoCheckStatusButton_Clicked
        private async void GotoCheckStatusButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureApplicationStatus(_dglAppId, _isNewApp), 1);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region GotoHomeButton_Clicked
        private void GotoHomeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                TagPostEvent("ClickIFinSuccess", IFinResources.esig_sa_thankyou_notpass_btn_home);

                NavigationUtils.GoToOverviewPage();
                // Removes this page after the overview navigation so it does not stay in the stack
                // behind the overview.
                Navigation.RemovePage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
    }
}
