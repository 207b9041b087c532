/*
 * Shows a completion page with the given message and no navigation bar; Done resets the language
 * and then leaves for the overview or login page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;

namespace BrasaRex.Views.NDID.IDP
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IDPCancelSuccessPage : ContentPage
	{
		public IDPCancelSuccessPage (string message)
		{
			InitializeComponent ();
			// This must follow InitializeComponent, which creates FlowCompleted from the XAML;
			// setting it earlier would hit a null reference.
			FlowCompleted.MessageDetail = message;
			NavigationPage.SetHasNavigationBar(this, false);
		}


		void Done_Clicked(System.Object sender, System.EventArgs eventArgs)
		{
			NDIDUtils.ResetLanguage(this);
			NavigationUtils.GoToOverviewPageOrLoginPage();
		}

		// prevent android back button intentionally
		protected override bool OnBackButtonPressed()
		{
			return true;
		}
	}
}
