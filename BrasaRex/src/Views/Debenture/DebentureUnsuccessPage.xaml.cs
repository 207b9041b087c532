/*
 * Shows a full-screen failure result for the debenture flow in one of two modes, chosen by which
 * constructor is called. The risk-profile constructor picks its texts from the profile's return
 * flag and leaves WayChoose false. The asset constructor builds an eligibility message from the
 * asset type and the current language and sets WayChoose true. The page binds to itself, and its
 * properties raise no change events, so the title, message and button text are all set before
 * BindingContext is assigned. Done_Clicked reads WayChoose to decide where to navigate.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureUnsuccessPage : ContentPage
    {
        readonly AssetInfoEntity asset;
        readonly ResultEntity eligible;

        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public string DoneBTT { get; set; }
        /// <summary>
        /// False when the page was built from a risk profile, true when built from asset
        /// eligibility; Done_Clicked branches on it.
        /// </summary>
        public bool WayChoose { get; set; }

        /// <summary>
        /// Set only by the risk-profile constructor, so it is null in asset mode and is read only
        /// when WayChoose is false.
        /// </summary>
        RiskProfileEntity riskProfile { get; set; }

        public DebentureUnsuccessPage(RiskProfileEntity riskProfileInfo)
        {
            riskProfile = riskProfileInfo;

            // The flag is trimmed and upper-cased, so " d " also selects the expired-profile
            // texts.
            if (riskProfile.returnFlag.GetValueOrDefault("").Trim().ToUpper() == "D")
            {
                ResultTitle = DebentureSuitResources.risk_suit_exprie;
                ResultMessage = DebentureSuitResources.risk_suit_exprie_msg;
                DoneBTT = DebentureSuitResources.risk_suit_exprie_ok;
            }
            else
            {
                ResultTitle = DebentureSuitResources.risk_suit_error_title;
                // Any other flag shows the profile's own error message rather than a resource
                // text.
                ResultMessage = riskProfile.ErrorMessage.ToString();
                DoneBTT = DebentureSuitResources.risk_suit_error;
            }

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigTIDDis.png");
            WayChoose = false;
        }

        public DebentureUnsuccessPage(AssetInfoEntity assetInfo, ResultEntity eligible, AssetType assetType)
        {
            asset = assetInfo;
            this.eligible = eligible;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigTIDDis.png");

            ResultTitle = DebentureSuitResources.risk_suit_error_title;
            // Debenture assets use debenture texts; every other type uses IPO texts, where Thai
            // includes the extra line eligible_nothave_1_2 and other languages leave it out.
            if (assetType == AssetType.Debenture)
                ResultMessage = DebentureSuitResources.eligible_nothave + "\n" + DebentureSuitResources.eligible_nothave_1_1 + "\n" + DebentureSuitResources.eligible_nothave_1_2 + "\n \n" + DebentureSuitResources.eligible_nothave_2;
            else if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
                ResultMessage = IPOResources.eligible_nothave + "\n" + IPOResources.eligible_nothave_1_1 + "\n \n" + IPOResources.eligible_nothave_1_2 + "\n" + IPOResources.eligible_nothave_2;
            else
                ResultMessage = IPOResources.eligible_nothave + "\n \n" + IPOResources.eligible_nothave_1_1 + "\n" + IPOResources.eligible_nothave_2;
            DoneBTT = DebentureSuitResources.risk_suit_exprie_ok;
            BindingContext = this;
            WayChoose = true;
        }

        async void Done_Clicked(object sender, EventArgs eventArgs)
        {
            if (!WayChoose)
            {
                // Repeats the constructor's flag test: an expired profile goes to a new risk
                // assessment carrying that profile, and any other error returns to the debenture
                // menu.
                if (riskProfile.returnFlag.GetValueOrDefault("").Trim().ToUpper() == "D")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The waiting sign covers the page until the awaited navigation finishes.
                        FullWaitingSign.ShowWaitingSign(this);
                        await NavigationUtils.PushPageWithoutTabBar(this, new DebentureRiskAssessment(riskProfile));
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureMenuPage(), 1);
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureMenuPage(), 1);
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
        }

        /// <summary>
        /// Returning true swallows the hardware back press, so the Done button is the only way off
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
