/*
 * Shows the failed close-account result page with a title, the given message and an image, all
 * bound to the page itself. The hardware back button is blocked, so the Done button is the only
 * way to leave. Its handler routes by the error code passed in.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.CloseAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDCloseAccountUnsuccessPage : ContentPage
    {
        public string TxtTitle { get; set; } = BrasaRex.Resources.NDIDResources.closeaccountunsuccesspage_title;
        public string TxtMessage { get; set; }
        public ImageSource Image { get; set; } = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
        private string ErrorCode;
        public NDIDCloseAccountUnsuccessPage(string TxtMessage, string errcode = null)
        {
            this.TxtMessage = TxtMessage;
            ErrorCode = errcode;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding context, so the XAML can bind to TxtTitle, TxtMessage
            // and Image.
            BindingContext = this;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page stays open.
            return true;
        }

        private async void Done_Clicked(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // When errcode is omitted it stays null, which leads to the else branch.
                    if (ErrorCode == "M0612")
                    {
                        Services.NavigationUtils.GoToSyrorelAppStore();
                        Services.NavigationUtils.GoToOverviewPageOrLoginPage();
                    }
                    else
                    {
                        await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new Loan.LoanManageAccount.ManageAccountPage(), 0);
                        // This page is removed after the push, so going back from
                        // ManageAccountPage does not return here.
                        Navigation.RemovePage(this);
                    }
                });
            }
            catch
            { }
        }
    }
}
