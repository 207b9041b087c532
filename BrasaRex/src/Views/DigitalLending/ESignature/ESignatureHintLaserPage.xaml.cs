/*
 * Shows a hint page with no navigation bar that can only be left through its close button, because
 * the hardware back press is consumed; each time it appears it sets its title and posts a
 * page-view tag.
 */
using System;
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureHintLaserPage : ContentPage
    {
        public ESignatureHintLaserPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        void CloseButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so it does not dismiss the page.
            return true;
        }

        protected override void OnAppearing()
        {
            this.Title = "HintLaser";
            IFinHelper.TagPostPageView(this, null);
        }
    }
}
