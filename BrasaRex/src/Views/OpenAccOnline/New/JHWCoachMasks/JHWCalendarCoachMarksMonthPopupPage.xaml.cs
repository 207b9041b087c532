/*
 * Runs a four-step calendar coach-mark tour (year, month, date, OK), where each close tap hides
 * one step's highlight and caption and shows the next; whichever highlight is visible is the only
 * record of the current step.
 */
using System;

namespace BrasaRex.Views.OpenAccOnline.New.JHWCoachMasks
{
	public partial class JHWCalendarCoachMarksMonthPopupPage : Rg.Plugins.Popup.Pages.PopupPage
	{
		/// <summary>
		/// Starts on the year step, so only the year highlight and caption are visible.
		/// </summary>
		public JHWCalendarCoachMarksMonthPopupPage()
		{
			InitializeComponent();
			this.YearFocus.IsVisible = true;
			this.YearTextFocus.IsVisible = true;
			this.MonthFocus1.IsVisible = false;
			this.MonthFocus2.IsVisible = false;
			this.MonthTextFocus.IsVisible = false;
			this.TextFocus.IsVisible = false;
			this.DateFocus.IsVisible = false;
			this.DateTextFocus.IsVisible = false;
			this.OKFocus.IsVisible = false;
			this.OKTextFocus.IsVisible = false;
		}

		public void CloseButton_Clicked(object sender, EventArgs e)
		{
			// Steps are tested in tour order, so the first visible highlight decides which step
			// comes next.
			if (this.YearFocus.IsVisible)
			{
				this.YearFocus.IsVisible = false;
				this.YearTextFocus.IsVisible = false;
				this.TextFocus.IsVisible = false;
				this.MonthFocus1.IsVisible = true;
				this.MonthFocus2.IsVisible = true;
				this.MonthTextFocus.IsVisible = true;
				this.DateFocus.IsVisible = false;
				this.DateTextFocus.IsVisible = false;
				this.OKFocus.IsVisible = false;
				this.OKTextFocus.IsVisible = false;
			}
			else if (this.MonthFocus1.IsVisible)
			{
				// Moving from month to date also turns on the shared TextFocus caption, which
				// stays on through the OK step.
				this.TextFocus.IsVisible = true;
				this.MonthFocus1.IsVisible = false;
				this.MonthFocus2.IsVisible = false;
				this.MonthTextFocus.IsVisible = false;
				this.DateFocus.IsVisible = true;
				this.DateTextFocus.IsVisible = true;
				this.OKFocus.IsVisible = false;
				this.OKTextFocus.IsVisible = false;
			}
			else if (this.DateFocus.IsVisible)
			{
				this.TextFocus.IsVisible = true;
				this.MonthFocus1.IsVisible = false;
				this.MonthFocus2.IsVisible = false;
				this.MonthTextFocus.IsVisible = false;
				this.DateFocus.IsVisible = false;
				this.DateTextFocus.IsVisible = false;
				this.OKFocus.IsVisible = true;
				this.OKTextFocus.IsVisible = true;
			}
			else if (this.OKFocus.IsVisible)
			{
				// On the final step the popup closes, animating only when the service reports
				// animation enabled.
				BrasaRex.Services.IAnimationService animationService = Xamarin.Forms.DependencyService.Get<BrasaRex.Services.IAnimationService>();
				Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(animationService.IsAnimationEnabled());
			}
		}
	}
}
