/*
 * Full-screen page for an unsuccessful result. It fills its title, message and button text from
 * resource strings and binds to itself. Its only way out is a Done button that returns to the
 * overview page.
 */
namespace BrasaRex.Views.MFAO.NewSuit
{
    using DataUtils;
    using BrasaRex.Services;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSuitUnsuccessPage : ContentPage
    {
        /// <summary>
        /// Khai báo các thuộc tính
        /// </summary>
        public string ResultTitle { get; set; }

        public string ResultMessage { get; set; }
        public string DoneBTT { get; set; }

        public DTO.NewSuitWayChooseType wayChoose { get; set; }

        private DTO.RiskProfileEntity riskProfile { get; set; }

        public NewSuitUnsuccessPage()
        {
            ResultTitle = BrasaRex.Resources.MFAOResources.Risk_Head_Error_Message;
            ResultMessage = BrasaRex.Resources.MFAOResources.Risk_Detail_Error_Message;
            DoneBTT = BrasaRex.Resources.DebentureSuitResources.risk_suit_error;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // The three text properties raise no change notification, so they are filled before
            // this line. Later changes would not reach the bindings.
            BindingContext = this;
        }

        private void Done_Clicked(object sender, EventArgs eventArgs)
        {
            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

            // RemoveWaitingSign runs right after this navigation is queued, not after it
            // completes.
            Device.BeginInvokeOnMainThread(() =>
            {
                NavigationUtils.GoToOverviewPage();
            });

            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press. With the navigation bar hidden as
            // well, Done is the only exit.
            return true;
        }
    }
}
