/*
 * Shows a popup whose close handler replaces it with the next coach-mark popup.
 */
using System;
using BrasaRex.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.New.JHWCoachMasks
{
    public partial class JHWCalendarCoachMarksPopupPage : PopupPage
    {
        public JHWCalendarCoachMarksPopupPage()
        {
            InitializeComponent();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Whether this popup animates out depends on the registered animation service's
            // setting.
            var IsAnimationEnabled = DependencyService.Get<IAnimationService>().IsAnimationEnabled();
            PopupNavigation.Instance.PopAsync(IsAnimationEnabled);
            // The next popup is pushed without animation and without waiting for the pop to
            // finish.
            PopupNavigation.Instance.PushAsync(new JHWCalendarCoachMarksMonthPopupPage(), false);
        }
    }
}
