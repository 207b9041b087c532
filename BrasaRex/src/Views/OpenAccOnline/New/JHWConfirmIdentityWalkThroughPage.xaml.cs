/*
 * Builds a three-step walkthrough from embedded images and localized title and description
 * strings, then shows it in a carousel whose position toggles three bullet indicators. Tapping
 * start pushes the identity-selection page with false, and the hardware back button is disabled.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Tasks;
using BrasaRex.Resources;
using BrasaRex.Models;
using BrasaRex.Services;

using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using BrasaRex.Views.NDID;
using BrasaRex.Views.Walkthrough;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWConfirmIdentityWalkThroughPage : ContentPage
    {
        public List<WalkthroughStep> Steps { get; set; }
        public JHWConfirmIdentityWalkThroughPage()
        {
            Steps = new List<WalkthroughStep>();
            // i takes the values 1, 2 and 3, so the resource keys end in step1 to step3, matching
            // the three bullets below.
            for (int i = 1; i < 4; i++)
            {
                WalkthroughStep Step = new WalkthroughStep();
                Step.Source = ImageSource.FromResource("BrasaRex.Images.OpenAccOnline.walkthrough_identity_step" + i + ".png");
                Step.TitleText = JHWResources.ResourceManager.GetString("walkthrough_identity_step" + i + "_title");
                Step.DescriptionText = JHWResources.ResourceManager.GetString("walkthrough_identity_step" + i + "_description");
                Steps.Add(Step);
            }

            // Steps is filled before InitializeComponent runs, so it already holds all three items
            // when the XAML loads.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public async void StartButton_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new JHWConfirmIdentitySelectPage(false));
        }
        public void CarouselView_ItemSelected(object sender, EventArgs e)
        {
            var view = sender as CarouselView;
            // Positions 0 to 2 show exactly one bullet, and any other position hides all three.
            Bullet1.IsVisible = view.Position == 0;
            Bullet2.IsVisible = view.Position == 1;
            Bullet3.IsVisible = view.Position == 2;
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so it never pops this page.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
