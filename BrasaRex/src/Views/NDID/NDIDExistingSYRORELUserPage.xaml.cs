/*
 * Shows a full-screen message page whose Done and Cancel buttons both clear NDID data and leave
 * for the overview or login page.
 */
using System;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NDIDExistingSYRORELUserPage : ContentPage
	{
		public string ErrorMessage { get; set; }
		
		public NDIDExistingSYRORELUserPage(string errorMessage = null)
		{
			// Only null falls back to the resource subtitle; an empty string is kept as given.
			if (errorMessage == null)
			{
				errorMessage = BrasaRex.Resources.NDIDResources.existingkma_subtitle;
			}
			ErrorMessage = errorMessage;
			
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}

		private void DoneButton_OnClicked(object sender, EventArgs eventArgs)
		{
			// Acts only while a page of this type is on top of the stack, so taps after another
			// page is pushed do nothing.
			if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingSYRORELUserPage)
			{
				PrinoMex.Current.ClearNDIDData();
				NavigationUtils.GoToOverviewPageOrLoginPage();
			}
		}

		private void CancelButton_OnClicked(object sender, EventArgs eventArgs)
		{
			if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingSYRORELUserPage)
			{
				PrinoMex.Current.ClearNDIDData();
				NavigationUtils.GoToOverviewPageOrLoginPage();
			}
		}
		
		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the hardware back press, so the user can leave only through
			// the two buttons.
			return true;
		}
	}
}
