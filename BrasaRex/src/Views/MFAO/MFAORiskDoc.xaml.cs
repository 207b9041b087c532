/*
 * Shows the given link in a web view and, when closed, broadcasts the stored sol value under
 * "Suit_Score" before removing the page.
 */
using System;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MFAORiskDoc : ContentPage
	{
		public string link { get; set; }

		public int sol { get; set; }

		public MFAORiskDoc (string link, int sol = 0)
		{
			InitializeComponent ();
			this.link = link;
			this.sol = sol;
			webview.Uri = link;
		}

		
		protected override void OnAppearing()
		{
			base.OnAppearing ();
		}
		

		async void btnClose_Clicked(System.Object sender, System.EventArgs e)
		{
			// Subscribers receive 0 when the page was created without a sol argument.
			MessagingCenter.Send<object, int>(this, "Suit_Score", sol);

			await NavigationUtils.PopPage(this);
		}
	}
}
