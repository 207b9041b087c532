/*
 * Walks the user through a month-calendar coach-mark tour in four steps, year, month, date and
 * then OK, by toggling which highlight and caption elements are visible. The constructor shows the
 * year step, and each tap handled by CloseButton_Clicked moves to the next step or, on the OK
 * step, closes the popup. The current step lives only in these visibility flags, so the handler
 * reads YearFocus, MonthFocus1, DateFocus and OKFocus to tell where the tour stands.
 */
using System;

using BrasaRex.Services;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.NDID.CoachMarks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarCoachMarksMonthPopupPage : PopupPage
    {
        public CalendarCoachMarksMonthPopupPage()
        {
            InitializeComponent();

            // Starts on the year step, and every other element stays hidden until the first tap.
            YearFocus.IsVisible = true;
            YearTextFocus.IsVisible = true;
            MonthFocus1.IsVisible = false;
            MonthFocus2.IsVisible = false;
            MonthTextFocus.IsVisible = false;
            TextFocus.IsVisible = false;
            DateFocus.IsVisible = false;
            DateTextFocus.IsVisible = false;
            OKFocus.IsVisible = false;
            OKTextFocus.IsVisible = false;
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Checks run from the earliest step forward and each branch returns, so a single tap
            // advances exactly one step.
            if (YearFocus.IsVisible)
            {
                YearFocus.IsVisible = false;
                YearTextFocus.IsVisible = false;
                TextFocus.IsVisible = false;
                MonthFocus1.IsVisible = true;
                MonthFocus2.IsVisible = true;
                MonthTextFocus.IsVisible = true;
                DateFocus.IsVisible = false;
                DateTextFocus.IsVisible = false;
                OKFocus.IsVisible = false;
                OKTextFocus.IsVisible = false;

                return;
            }
            else if (MonthFocus1.IsVisible)
            {
                // TextFocus first appears on the date step and stays visible through the OK step.
                TextFocus.IsVisible = true;
                MonthFocus1.IsVisible = false;
                MonthFocus2.IsVisible = false;
                MonthTextFocus.IsVisible = false;
                DateFocus.IsVisible = true;
                DateTextFocus.IsVisible = true;
                OKFocus.IsVisible = false;
                OKTextFocus.IsVisible = false;

                return;
            }
            else if (DateFocus.IsVisible)
            {
                TextFocus.IsVisible = true;
                MonthFocus1.IsVisible = false;
                MonthFocus2.IsVisible = false;
                MonthTextFocus.IsVisible = false;
                DateFocus.IsVisible = false;
                DateTextFocus.IsVisible = false;
                OKFocus.IsVisible = true;
                OKTextFocus.IsVisible = true;

                return;
            }
            else if (OKFocus.IsVisible)
            {
                // On the last step the popup is closed, animated only when the animation service
                // reports that animations are enabled.
                var animationService = DependencyService.Get<IAnimationService>();

                PopupNavigation.Instance.PopAsync(animationService.IsAnimationEnabled());
            }
        }
    }
}
