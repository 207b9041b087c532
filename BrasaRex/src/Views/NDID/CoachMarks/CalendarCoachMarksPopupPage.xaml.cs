/*
 * Shows a calendar coach-mark popup whose close handler replaces it with the month coach-mark
 * popup.
 */
using System;
using BrasaRex.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.CoachMarks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarCoachMarksPopupPage
    {
        public CalendarCoachMarksPopupPage()
        {
            InitializeComponent();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            var animation = DependencyService.Get<IAnimationService>();

            // Neither call is awaited, so the push starts right after the pop begins; only the pop
            // follows the animation setting, and the push is never animated.
            PopupNavigation.Instance.PopAsync(animation.IsAnimationEnabled());
            PopupNavigation.Instance.PushAsync(new CalendarCoachMarksMonthPopupPage(), false);
        }
    }
}
