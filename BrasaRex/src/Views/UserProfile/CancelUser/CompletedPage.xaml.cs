/*
 * Shows the outcome of a cancel-user request. The passed customer info decides whether the page
 * shows the success or failure icon, title and message. Done logs out first. On success it clears
 * NDID data and returns to login. On error it opens the overview page and broadcasts
 * "cancel-user-fail-completed", so this page and the OTP page both remove themselves.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.CancelUser
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedPage : ContentPage
    {
        private CustInfoEntity currentUser;
        /// <summary>
        /// Blocks repeated Done taps while a logout is in progress. It is reset at the end of
        /// Done_Clicked.
        /// </summary>
        private bool isNotSubmitClick = true;
        public CompletedPage(CustInfoEntity custInfo)
        {
            // The result properties must be set before AfterInitialForms assigns BindingContext.
            // They raise no change notifications, so values set later would not reach the
            // bindings.
            BeforeInitialForms(custInfo);
            InitializeComponent();
            AfterInitialForms();

        }
        private ImageSource Icon_Success { get { return ImageSource.FromResource(@"BrasaRex.Images.UserProfile.display_BigCheck.png"); } }
        private ImageSource Icon_Failed { get { return ImageSource.FromResource(@"BrasaRex.Images.UserProfile.display_BigFialed.png"); } }

        public ImageSource Image_Icon_Process { get; set; }
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }

        private void BeforeInitialForms(CustInfoEntity custInfo)
        {
            try
            {
                currentUser = custInfo;
                // On error the message shown is the entity's own ErrorMessage, not a resource
                // string.
                if (currentUser.IsError())
                {
                    Image_Icon_Process = Icon_Failed;
                    ResultTitle = UserProfileResources.CancelUser_label_cancel_failed_titile;
                    ResultMessage = currentUser.ErrorMessage;
                }

                else
                {
                    Image_Icon_Process = Icon_Success;
                    ResultTitle = UserProfileResources.CancelUser_label_cancel_success_titile;
                    ResultMessage = UserProfileResources.CancelUser_label_cancel_success_detail;
                }
            }
            catch (Exception)
            {

            }

        }

        private void AfterInitialForms()
        {
            try
            {
                BindingContext = this;
                NavigationPage.SetHasNavigationBar(this, false);

                // This also fires on the send in Done_Clicked below, so the page removes itself
                // after switching to the overview.
                MessagingCenter.Subscribe<Object>(this, "cancel-user-fail-completed", page =>
                {
                    Navigation.RemovePage(this);
                });
            }
            catch (Exception)
            {

            }


        }



        public async void Done_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                if (isNotSubmitClick)
                {
                    isNotSubmitClick = false;
                    // If logout fails, nothing navigates. The page stays open and Done can be
                    // tapped again.
                    bool success = await PrinoMex.Current.Connection.LogOut();
                    // Navigation and messaging run on the UI thread because the await may have
                    // resumed elsewhere.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (success)
                        {
                            if (!currentUser.IsError())
                            {
                                PrinoMex.Current.ClearNDIDData();


                                await LoginLogoutUtils.BackToLoginPage();
                            }

                            else
                            {

                                NavigationUtils.GoToOverviewPage();
                                // This is sent after the overview navigation request, so every
                                // subscriber to the message drops its page from the stack.
                                MessagingCenter.Send<Object>(this, "cancel-user-fail-completed");
                            }
                        }
                    });
                }
            }
            catch (Exception)
            {

            }
            // This runs once LogOut has returned, even if the navigation posted above has not run
            // yet.
            isNotSubmitClick = true;
        }
    }
}
