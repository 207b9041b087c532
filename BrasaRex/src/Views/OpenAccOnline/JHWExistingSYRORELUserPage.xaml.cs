/*
 * Shows an error message on a full-screen page, falling back to a resource subtitle when none is
 * given; Done and Cancel both clear stored data and leave, while hardware back does nothing.
 */
using System;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.OpenAccOnline
{
	public partial class JHWExistingSYRORELUserPage
	{
		public string ErrorMessage { get; set; }

		public JHWExistingSYRORELUserPage(string errorMessage = null)
		{
			// A null argument takes the resource subtitle, but an empty string is kept as given.
			if (errorMessage == null)
				errorMessage = JHWResources.existingkma_subtitle;
			ErrorMessage = errorMessage;

			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);
		}

		private void DoneButton_OnClicked(object sender, EventArgs eventArgs)
		{
			// Acts only while a page of this type is topmost in the navigation stack; otherwise
			// the tap is ignored.
			if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWExistingSYRORELUserPage)
			{
				PrinoMex.Current.ClearJHWData();
				NavigationUtils.GoToOverviewPageOrLoginPage();
			}
		}

		private void CancelButton_OnClicked(object sender, EventArgs eventArgs)
		{
			if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWExistingSYRORELUserPage)
			{
				PrinoMex.Current.ClearJHWData();
				NavigationUtils.GoToOverviewPageOrLoginPage();
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true marks the press as handled, so hardware back cannot leave the page.
			return true;
		}
	}
}
