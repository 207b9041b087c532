/*
 * A coachmark popup that can only be left through its close button, which dismisses it and opens
 * the next coachmark popup in its place.
 */
using BrasaRex.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewOverviewGridCoachmarksHotMenuPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        bool _closed = false;
        public NewOverviewGridCoachmarksHotMenuPopupPage()
        {
            InitializeComponent();
        }

        private void CloseButton_Clicked(object sender, System.EventArgs e)
        {
            // Set before navigating so a second tap cannot pop or push again.
            if (_closed) return;
            _closed = true;

            // Neither call is awaited, so the next popup is pushed while this one may still be
            // animating out.
            PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
            PopupNavigation.Instance.PushAsync(new NewOverviewGridCoachmarksWhatsNewPopupPage(), false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press.
            return true;
        }
    }
}
