/*
 * Builds three walkthrough steps from embedded images and localized NDID strings and shows them in
 * a carousel, with one indicator image per step. The start button resets the language and replaces
 * the navigation stack with the main page, and it acts only on its first tap. Hardware back is
 * suppressed, so the start button is the way forward. On appearing the page reports two page-view
 * events; on disappearing it removes two cached name entries from the shared application
 * properties.
 */
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingWalkthroughPage : ContentPage
    {
        /// <summary>
        /// Holds the three step models in display order, so list index i-1 carries step i and lines
        /// up with carousel positions 0 to 2.
        /// </summary>
        public List<ExistingWalkthroughStep> Steps { get; set; }

        public NDIDExistingWalkthroughPage()
        {
            // Any exception while building the steps is swallowed, so Steps keeps only the steps
            // added before the failure, and the page is still initialized.
            try
            {
                Steps = new List<ExistingWalkthroughStep>();
                // The loop counter builds resource names; for example i = 2 gives the image
                // "BrasaRex.Images.NDID.walkthrough_step2.png" and the string key
                // "walkthrough_step2_title".
                for (int i = 1; i <= 3; i++)
                {
                    ExistingWalkthroughStep stepWalkthrough = new ExistingWalkthroughStep();
                    switch (i)
                    {
                        case 1:
                            stepWalkthrough.Source = ImageSource.FromResource("BrasaRex.Images.NDID.walkthrough_step" + (i).ToString() + ".png");
                            stepWalkthrough.TitleText = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_step" + (i).ToString() + "_title");
                            stepWalkthrough.DescriptionText = "";
                            stepWalkthrough.Alignment = TextAlignment.Start;
                            stepWalkthrough.AccountIDText = "";
                            stepWalkthrough.MyAccountIDText = "";
                            stepWalkthrough.BulletText1 = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_step1_bullet1");
                            stepWalkthrough.BulletText2 = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_step1_bullet2");
                            stepWalkthrough.BulletText3 = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_step1_bullet3");
                            stepWalkthrough.BulletText4 = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_step1_bullet4");
                            stepWalkthrough.Bullet = ImageSource.FromResource("BrasaRex.Images.NDID.bullet.png");
                            // Step 1 shows the bullet stack (StackEnable true) and hides the
                            // description label; steps 2 and 3 do the reverse.
                            stepWalkthrough.LabelEnable = false;
                            stepWalkthrough.StackEnable = true;
                            stepWalkthrough.BgColor = Color.White;
                            break;
                        case 2:
                            stepWalkthrough.Source = ImageSource.FromResource("BrasaRex.Images.NDID.walkthrough_step" + (i).ToString() + ".png");
                            stepWalkthrough.TitleText = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_step" + (i).ToString() + "_title");
                            stepWalkthrough.DescriptionText = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_step" + (i).ToString() + "_description");
                            stepWalkthrough.Alignment = TextAlignment.Center;
                            stepWalkthrough.AccountIDText = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_accountid");
                            // The account number comes from the shared application properties. If
                            // the key is absent, MyAccountIDText is not assigned here. If the
                            // stored value is not a string, the "as" cast yields null.
                            if (Application.Current.Properties.ContainsKey("OpenAccountSuccessNo"))
                                stepWalkthrough.MyAccountIDText = Application.Current.Properties["OpenAccountSuccessNo"] as String;
                            stepWalkthrough.BulletText1 = "";
                            stepWalkthrough.BulletText2 = "";
                            stepWalkthrough.BulletText3 = "";
                            stepWalkthrough.BulletText4 = "";
                            stepWalkthrough.Bullet = "";
                            stepWalkthrough.LabelEnable = true;
                            stepWalkthrough.StackEnable = false;
                            stepWalkthrough.BgColor = Color.White;

                            break;
                        case 3:
                            stepWalkthrough.Source = ImageSource.FromResource("BrasaRex.Images.NDID.walkthrough_step" + (i).ToString() + ".png");
                            stepWalkthrough.TitleText = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_step" + (i).ToString() + "_title");
                            stepWalkthrough.DescriptionText = BrasaRex.Resources.NDIDResources.ResourceManager.GetString("walkthrough_step" + (i).ToString() + "_description");
                            stepWalkthrough.Alignment = TextAlignment.Center;
                            stepWalkthrough.AccountIDText = "";
                            stepWalkthrough.MyAccountIDText = "";
                            stepWalkthrough.BulletText1 = "";
                            stepWalkthrough.BulletText2 = "";
                            stepWalkthrough.BulletText3 = "";
                            stepWalkthrough.BulletText4 = "";
                            stepWalkthrough.Bullet = "";
                            stepWalkthrough.LabelEnable = true;
                            stepWalkthrough.StackEnable = false;
                            stepWalkthrough.BgColor = Color.White;
                            break;
                    }
                    Steps.Add(stepWalkthrough);
                }

            }
            catch (Exception)
            {
            }

            // The steps are built before InitializeComponent runs.
            InitializeComponent();
            // The navigation bar is hidden on this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the user cannot leave the
            // walkthrough that way.
            return true;
        }
        /// <summary>
        /// Guards against repeated taps starting navigation twice; it is never reset here, so only
        /// the first tap acts.
        /// </summary>
        bool started = false;
        public async void StartButton_Tapped(object sender, EventArgs e)
        {
            if (started) return;

            started = true;
            NDIDUtils.ResetLanguage(this);
            // Positions 0, 1 and 2 all push a new main page with the same arguments. Any other
            // position navigates nowhere, yet started is already true, so later taps do nothing.
            switch (this.StepCarouselView.Position)
            {
                case 0:
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                    break;
                case 1:
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                    break;
                case 2:
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                    break;
            }
        }

        public void CarouselView_ItemSelected(Object sender, EventArgs e)
        {
            var view = sender as CarouselView;
            // Exactly one indicator is visible, the one matching the carousel position; for
            // example, position 1 shows only Bullet2.
            Bullet1.IsVisible = view.Position == 0 ? true : false;
            Bullet2.IsVisible = view.Position == 1 ? true : false;
            Bullet3.IsVisible = view.Position == 2 ? true : false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Reports page-view events under two different page and section names each time the
            // page appears.
            BrasaRex.SAL.PrinoMex.Current.FirePageView("FirstTimeInstruction", "Global");

            BrasaRex.SAL.PrinoMex.Current.PostPageView("NewAccountIntroduction", "ApplyNewAccount");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Runs on every disappearance, including when the start button navigates away.
            PropertiesRemove();
        }

        private void PropertiesRemove()
        {
            // Clears the two cached name entries, removing each only if its key is present.
            if (Application.Current.Properties.ContainsKey("NDIDExistingUpdateCitizenInfoPageFirstName"))
                Application.Current.Properties.Remove("NDIDExistingUpdateCitizenInfoPageFirstName");
            if (Application.Current.Properties.ContainsKey("NDIDExistingUpdateCitizenInfoPageLastName"))
                Application.Current.Properties.Remove("NDIDExistingUpdateCitizenInfoPageLastName");
        }
    }
}
