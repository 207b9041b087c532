/*
 * Shows a full-screen failure page after an account closure, with its message, image and title
 * bound to the page itself. The Done button routes by error code, and the back button is blocked.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.CloseAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWCloseAccountUnsuccessPage : ContentPage
    {
        public string TxtMessage { get; set; }
        public ImageSource Image { get; set; } = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
        public string TxtTitle { get; set; } = BrasaRex.Resources.JHWResources.closeaccountunsuccesspage_title;
        private string ErrorCode;
        /// <summary>
        /// errcode defaults to null, which leads to the manage-account branch in Done_Clicked.
        /// TxtMessage is set before InitializeComponent, and BindingContext is set to this page so
        /// the XAML reads these properties.
        /// </summary>
        public JHWCloseAccountUnsuccessPage(string TxtMessage, string errcode = null)
        {
            this.TxtMessage = TxtMessage;
            ErrorCode = errcode;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;
        }

        /// <summary>
        /// Returning true consumes the back press, so the user can only leave through Done.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void Done_Clicked(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only the exact code "M0612" opens the app store and then the overview or
                    // login page.
                    if (ErrorCode == "M0612")
                    {
                        NavigationUtils.GoToSyrorelAppStore();
                        NavigationUtils.GoToOverviewPageOrLoginPage();
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ManageAccountPage());
                        // Once the manage-account page has been pushed, this page is removed from
                        // the stack.
                        Navigation.RemovePage(this);
                    }
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
