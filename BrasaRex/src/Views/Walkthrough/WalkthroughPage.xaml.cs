/*
 * Builds four onboarding steps from embedded images and localized resource strings, then shows
 * them in a carousel whose position drives four bullet indicators. The start button marks the
 * walkthrough as shown, picks a login page for new or returning users, pushes it and removes this
 * page from the navigation stack. A page view is reported each time the page appears.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrasaRex.SAL;
using BrasaRex.Views.Login;
using BrasaRex.Resources;

namespace BrasaRex.Views.Walkthrough
{
    public partial class WalkthroughPage : ContentPage
    {
        bool started;
        public WalkthroughPage()
        {
            Steps = new List<WalkthroughStep>();
            // Steps are numbered 1 to 4, so step 2 uses walkthrough_step2.png and the keys
            // walkthrough_step2_title and walkthrough_step2_description.
            for (var i = 1; i <= 4; i++)
            {
                WalkthroughStep step = new WalkthroughStep();
                step.Source = ImageSource.FromResource($"BrasaRex.Images.Walkthrough.walkthrough_step{i.ToString()}.png");
              
                step.TitleText = WalkthroughResources.ResourceManager.GetString($"walkthrough_step{i.ToString()}_title");
                step.DescriptionText = WalkthroughResources.ResourceManager.GetString($"walkthrough_step{i.ToString()}_description");
                Steps.Add(step);
            }

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        public List<WalkthroughStep> Steps
        {
            set;
            get;
        }

        public async void StartButton_Tapped(object sender, EventArgs e)
        {
            // The flag is never reset, so repeated taps on this page instance push only one login
            // page.
            if (started) return;
            started = true;

            // Navigation goes ahead whatever answer the storage permission request gets.
            if(!PrinoMex.IsProductionBuild && PrinoMex.IsWriteLogFile && Device.RuntimePlatform == Device.Android)
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    if (results.ContainsKey(Permission.Storage))
                    {
                        var result = results[Permission.Storage];
                    }
                }
            }

            PrinoMex.Current.HasShownWalkThrough = true;

            Page nextPage;

            // Returning users get LoginReturningPage; everyone else gets LoginPage.
            if (PrinoMex.Current.IsReturning())
            {
                nextPage = new LoginReturningPage();
            }
            else
            {
                nextPage = new LoginPage();
            }

            await Navigation.PushAsync(nextPage);

            try
            {
                // Removing this page after the push keeps the back button from reaching the
                // walkthrough, and any exception from the removal is ignored.
                Navigation.RemovePage(this);
            }
            catch (Exception)
            {

            }
        }

        public void CarouselView_ItemSelected(object sender, EventArgs e)
        {
            CarouselView view = sender as CarouselView;

            // Position is zero-based, so position 2 shows only Bullet3, and a position outside 0
            // to 3 hides all four bullets.
            Bullet1.IsVisible = (view.Position == 0);
            Bullet2.IsVisible = (view.Position == 1);
            Bullet3.IsVisible = (view.Position == 2);
            Bullet4.IsVisible = (view.Position == 3);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            PrinoMex.Current.FirePageView("FirstTimeInstruction", "Global");
        }
    }
}
