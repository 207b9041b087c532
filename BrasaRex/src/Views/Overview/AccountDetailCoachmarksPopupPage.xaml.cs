/*
 * Shows the account-detail coachmark popup and handles its single dismissal: the popup marks these
 * coachmarks as shown, removes itself, and sends messages that start the next coachmark. The
 * hardware back button is swallowed, so only the close button can dismiss it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using BrasaRex.Services;
using BrasaRex.SAL;


namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountDetailCoachmarksPopupPage : PopupPage
    {
        /// <summary>
        /// Set on the first close so that repeated taps neither pop the page twice nor send the
        /// messages again.
        /// </summary>
        private bool _closed;

        public AccountDetailCoachmarksPopupPage()
        {
            InitializeComponent();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            if (_closed)
                return;
            _closed = true;

            PrinoMex.Current.SetShownCoachmarks("accdetail", true);
            // The pop is not awaited, so the messages below go out while the popup may still be
            // animating away.
            PopupNavigation
              .Instance
              .PopAsync(DependencyService.Get<IAnimationService>()
              .IsAnimationEnabled());

            MessagingCenter.Send<object>(Application.Current.MainPage, "invoke-2nd-coachmark");
            BrasaRex.Views.MutualFund.MutualFundOverview.MainWay = false;
            //  Sends a shared "notification".
            MessagingCenter.Send<object>(this, "New-Suit-coachmark");

        }

        protected override bool OnBackButtonPressed()
        {
            // Override hardware back button to do nothing.
            return true;
        }
    }
}
