/*
 * Coachmark popup whose close handler replaces it with the show-all coachmarks popup; back presses
 * are swallowed.
 */
using System;
using BrasaRex.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverviewGridCoachmarksMenuPopupPage : PopupPage
    {
        /// <summary>
        /// Set on the first close so repeated taps cannot push the next popup twice.
        /// </summary>
        private bool _closed;

        public OverviewGridCoachmarksMenuPopupPage()
        {
            InitializeComponent();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            if (_closed)
            {
                return;
            }

            _closed = true;
            // Neither call is awaited; the pop animates only when the animation service allows,
            // while the push never animates.
            PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
            PopupNavigation.Instance.PushAsync(new OverviewGridCoachmarksShowAllPopupPage(), false);
        }

        protected override bool OnBackButtonPressed()
        {
            // True marks the press handled, so back never dismisses this popup.
            return true;
        }
    }
}
