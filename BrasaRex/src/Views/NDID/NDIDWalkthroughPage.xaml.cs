/*
 * Shows a three-step walkthrough and then sends the user into the app's main page. The constructor
 * builds the steps from embedded images and localized strings before the XAML loads. OnAppearing
 * posts one page-view pair, chosen from flow state held on PrinoMex.Current. The Start button
 * resets the language and replaces the whole navigation stack with the main page. Carousel
 * position drives which of three bullets is visible, and the back button is swallowed, so Start is
 * the only way out.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.NDID;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WalkthroughStep = BrasaRex.Views.DigitalLending.ESignature.WalkthroughStep;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDWalkthroughPage : ContentPage
    {
        /// <summary>
        /// Filled in the constructor before InitializeComponent runs, so it already holds all three
        /// steps when the XAML is loaded.
        /// </summary>
        public List<WalkthroughStep> Steps { get; set; }
        /// <summary>
        /// Set on the first Start tap and never cleared, so this page instance navigates at most
        /// once.
        /// </summary>
        private bool started = false;

        public NDIDWalkthroughPage(string accountNo)
        {
            Steps = new List<WalkthroughStep>();
            // Keys are built from i. For i = 2 they are
            // "BrasaRex.Images.NDID.walkthrough_step2.png", "walkthrough_step2_title" and
            // "walkthrough_step2_description". The count of three must match the three bullets
            // toggled in CarouselView_ItemSelected.
            for (int i = 1; i <= 3; i++)
            {
                var step = new WalkthroughStep()
                {
                    Source = ImageSource.FromResource("BrasaRex.Images.NDID.walkthrough_step" + i.ToString() + ".png"),
                    TitleText = NDIDResources.ResourceManager.GetString("walkthrough_step" + i.ToString() + "_title"),
                    DescriptionText = NDIDResources.ResourceManager.GetString("walkthrough_step" + i.ToString() + "_description")
                };
                // Only the second step carries and shows the account number passed to the
                // constructor.
                if (i == 2)
                {
                    step.AccountNo = accountNo;
                    step.IsAccountNoShown = true;
                }
                // The first description is start-aligned; steps 2 and 3 are centered.
                if (i == 1)
                {
                    step.DescriptionTextAlignment = TextAlignment.Start;
                }
                else
                {
                    step.DescriptionTextAlignment = TextAlignment.Center;
                }
                Steps.Add(step);
            }
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page posts the view again. Outside
            // the alternate source, a CurrentFlowNameALTTS other than 6 falls through to the
            // normal-flow pair. In the alternate branch, only 3, 4 and 5 post anything. A
            // CurrentFlowName other than 1 or 2 posts nothing in either branch.
            if (!PrinoMex.Current.NDIDAltTrustSource)
            {
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    // new account
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                    {
                        // existing NDID
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingNDIDIntroduction", "ApplyNewAccountWithExistingNDID");
                    }
                    else
                    {
                        // normal flow
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidIntroduction", "ApplyNewAccountWithNdid");
                    }
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    // new user
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                    {
                        // existing NDID
                        PrinoMex.Current.PostPageView("ApplyNewAccountUserWithExistingNDIDIntroduction", "ApplyNewUserWithExistingNDID");
                    }
                    else
                    {
                        // normal flow
                        PrinoMex.Current.PostPageView("ApplyNewAccountUserIntroduction", "ApplyNewUser");
                    }
                }
            }
            else
            {
                // Alt Trust Source
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    // new account
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        // iConfirm
                        PrinoMex.Current.PostPageView("ApplyNewAccountUserIConfirmIntroduction", "ApplyNewAccountWithIConfirm");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                    {
                        // 7-11
                        PrinoMex.Current.PostPageView("ApplyNewAccountUser711Introduction", "ApplyNewAccountWith711");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        // have existing DIP CHIP
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingDipChipIntroduction", "ApplyNewAccountWithExistingDipChip");
                    }
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    // new user
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        // iConfirm
                        PrinoMex.Current.PostPageView("ApplyNewAccountUserIConfirmIntroduction", "ApplyNewUserWithIConfirm");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                    {
                        // 7-11
                        PrinoMex.Current.PostPageView("ApplyNewUserWith711Introduction", "ApplyNewUserWith711");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        // have existing DIP CHIP
                        PrinoMex.Current.PostPageView("ApplyNewUserWithExistingDipChipIntroduction", "ApplyNewUserWithExistingDipChip");
                    }
                }
            }
            
        }

        public async void StartButton_Tapped(object sender, EventArgs e)
        {
            // The flag is set before the await, so a second tap while navigation is in progress
            // returns here instead of pushing the main page twice.
            if (started)
            {
                return;
            }
            started = true;

            // The language is reset before the main page is created, so that page is built after
            // the reset.
            NDIDUtils.ResetLanguage(this);
            // The stack is replaced rather than pushed onto, which leaves no walkthrough page to
            // go back to.
            await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
        }

        public void CarouselView_ItemSelected(object sender, EventArgs e)
        {
            var s = sender as CarouselView;
            // Position is zero-based. Position 1 shows only Bullet2, and a position outside 0 to 2
            // hides all three.
            Bullet1.IsVisible = s.Position == 0;
            Bullet2.IsVisible = s.Position == 1;
            Bullet3.IsVisible = s.Position == 2;
        }

        /// <summary>
        /// Returning true marks the back press as handled. Together with the hidden navigation bar,
        /// this leaves the Start button as the only exit.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
			// prevent going back
            return true;
        }
    }
}
