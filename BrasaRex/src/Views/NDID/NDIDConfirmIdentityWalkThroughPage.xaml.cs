/*
 * Builds a four-step identity walkthrough from embedded images and localized strings, and records
 * a page view that depends on the current flow. It moves on to the identity selection page when
 * the start button is tapped. It shows the bullet that matches the carousel position, and it
 * ignores the hardware back button.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WalkthroughStep = BrasaRex.Views.DigitalLending.ESignature.WalkthroughStep;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDConfirmIdentityWalkThroughPage : ContentPage
    {
        public List<WalkthroughStep> Steps { get; set; }

        public NDIDConfirmIdentityWalkThroughPage()
        {
            Steps = new List<WalkthroughStep>();
            // Step i (1 to 4) builds its image and both text keys from the same index; for
            // example, step 2 uses walkthrough_identity_step2_title.
            for (int i = 1; i <= 4; i++)
            {
                Steps.Add(
                    new WalkthroughStep()
                    {
                        Source = ImageSource.FromResource($"BrasaRex.Images.NDID.walkthrough_identity_step{i}.png"),
                        TitleText = BrasaRex.Resources.NDIDResources.ResourceManager.GetString($"walkthrough_identity_step{i}_title"),
                        DescriptionText = BrasaRex.Resources.NDIDResources.ResourceManager.GetString($"walkthrough_identity_step{i}_description")
                    }
                );
            }
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            // Only the two flows checked here report a page view; any other flow posts nothing.
            if (SAL.PrinoMex.Current.CurrentFlowName == SAL.PrinoMex.CFName.ApplyMoreAcc)
            {
                SAL.PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidIntroductionWalkThrough", "ApplyNewAccountWithNdid");
            }
            else if (SAL.PrinoMex.Current.CurrentFlowName == SAL.PrinoMex.CFName.NewUser)
            {
                SAL.PrinoMex.Current.PostPageView("ApplyNewUserIntroductionWalkThrough", "ApplyNewUser");
            }
        }

        public async void StartButton_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new NDIDConfirmIdentitySelectPage(false));
        }

        public void CarouselView_ItemSelected(object sender, EventArgs e)
        {
            var carouselView = sender as CarouselView;
            // Positions 0 to 3 each show exactly one bullet; any other position hides all four.
            Bullet1.IsVisible = carouselView.Position == 0;
            Bullet2.IsVisible = carouselView.Position == 1;
            Bullet3.IsVisible = carouselView.Position == 2;
            Bullet4.IsVisible = carouselView.Position == 3;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }
    }
}
