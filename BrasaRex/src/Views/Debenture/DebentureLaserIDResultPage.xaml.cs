/*
 * Shows a result screen with no navigation bar and a blocked back button; its next button swaps
 * this page for the asset list page, with a flag that blocks repeated taps.
 */
using System;
using System.Diagnostics;
using Xamarin.Forms;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureLaserIDResultPage : ContentPage
    {
        private static readonly string PageTag = "DebentureLaserIDResultPage";
        /// <summary>
        /// Set on the first tap and never cleared after a successful push, so later taps do
        /// nothing.
        /// </summary>
        private bool isGoingToNextPage;

        public DebentureLaserIDResultPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!isGoingToNextPage)
                {
                    isGoingToNextPage = true;
                    await DebentureHelper.PushAndRemoveCurrentPage(this, new DebentureAssetListPage());
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"[{PageTag}-EXCEPTION]: {ex}");
                // Clearing the flag after a failed push lets the user tap again to retry.
                isGoingToNextPage = false;
            }
        }

        /// <summary>
        /// Returning true tells the platform the back press was handled, so the page stays.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Back button on this page is disabled.
            return true;
        }
    }
}
