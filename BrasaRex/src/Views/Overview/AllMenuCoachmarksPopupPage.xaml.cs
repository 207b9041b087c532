/*
 * Shows a coachmark popup that the back button cannot close; the close button marks the "allmenu"
 * coachmarks as shown and pops the popup.
 */
using BrasaRex.SAL;
using BrasaRex.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllMenuCoachmarksPopupPage : PopupPage
    {
        /// <summary>
        /// Guards against repeated taps recording and popping twice before the popup is gone.
        /// </summary>
        private bool _closed;

        public AllMenuCoachmarksPopupPage()
        {
            InitializeComponent();
        }

        private void CloseButton_Clicked(object sender, System.EventArgs e)
        {
            if (_closed)
            {
                return;
            }

            _closed = true;

            PrinoMex.Current.SetShownCoachmarks("allmenu", true);

            PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the popup stays open.
            return true;
        }
    }
}
