/*
 * A menu page with no navigation bar: one label opens the debenture history list, another opens
 * the IPO history list, and the back button pops the page. Both tap handlers share a busy flag and
 * disable their own label while the push is awaited, so repeated taps push only one page; each tap
 * first plays a short fade.
 */
using Newtonsoft.Json;
using BrasaRex.InfraStructures;
using BrasaRex.Services;
using BrasaRex.Services.Validators;
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using BrasaRex.DTO;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureHistoryChoicePage : ContentPage
    {
        static readonly string PageTag = "DebentureHistoryChoicePage";
        /// <summary>
        /// Shared by both tap handlers, so a tap on either label is ignored while any push is still
        /// running.
        /// </summary>
        bool isTappingMenu = false;
        public DebentureHistoryChoicePage()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            ExtentionStaticClass.PopPage(this);
        }
        async void lblDebentureBond_Tapped(object sender, System.EventArgs e)
        {
            // The fade plays even when the guard below then ignores the tap.
            AnimateButtonTap(sender);
            if (!isTappingMenu && lblDebentureBond.IsEnabled)
            {
                isTappingMenu = true;
                lblDebentureBond.IsEnabled = false;
                try
                {
                    await Navigation.PushAsync(new DebentureHistoryListPage(DTO.AssetType.Debenture));
                }
                catch (System.Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
                // Reached after a successful push or a caught exception, so the label and flag are
                // always restored.
                lblDebentureBond.IsEnabled = true;
                isTappingMenu = false;
            }
        }
        async void lblIPOBond_Tapped(object sender, System.EventArgs e)
        {
            AnimateButtonTap(sender);
            if (!isTappingMenu && lblIPOBond.IsEnabled)
            {
                isTappingMenu = true;
                lblIPOBond.IsEnabled = false;
                try
                {
                    await Navigation.PushAsync(new IPO.IPOHistoryListPage(DTO.AssetType.IPO));
                }
                catch (System.Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
                lblIPOBond.IsEnabled = true;
                isTappingMenu = false;
            }
        }
        private void AnimateButtonTap(object obj)
        {
            // A sender that is not a View gets no animation.
            if (obj is View view)
            {
                AnimateButtonTap(view);
            }
        }
        private async void AnimateButtonTap(View view)
        {
            if (view == null)
                return;
            // Dims to 0.6, then fades back to full opacity over 200 ms; async void, so callers do
            // not wait for it.
            view.Opacity = 0.6;
            await view.FadeTo(1, 200);
        }
    }
}
