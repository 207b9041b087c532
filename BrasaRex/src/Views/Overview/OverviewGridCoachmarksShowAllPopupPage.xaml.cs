/*
 * Shows a coachmark popup that closes only through its close button, which records the
 * "overviewgrid" coachmarks as shown and pops the popup, animated if the animation service allows.
 */
using BrasaRex.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
    public partial class OverviewGridCoachmarksShowAllPopupPage: PopupPage
    {
        bool _closed = false;
        public OverviewGridCoachmarksShowAllPopupPage()
        {
            InitializeComponent();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
		{
            // Repeated taps return here, so the shown-flag is set and the popup popped only once.
            if (_closed)
                return;

            _closed = true;
            SAL.PrinoMex.Current.SetShownCoachmarks("overviewgrid", true);
            PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back press, keeping the popup open.
            return true;
        }
    }
}
