/*
 * Shows a fixed page whose title, message and button texts come from resource strings, with the
 * page itself as the binding source. Tapping the button marks the entity passed in as a new-suit
 * choice and pushes a risk-assessment page built from that same entity, with a waiting sign shown
 * during navigation.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
#pragma warning disable CS4014

namespace BrasaRex.Views.MFAO.NewSuit
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewSuitExpire : ContentPage
	{
		public string ResultTitle { get; set; }
		public string ResultMessage { get; set; }
		public string DoneBTT { get; set; }
		public string ShowAccName { get; set; }
		MFAOInfoEntity mFAOInfo { get; set; } = new MFAOInfoEntity();
		public NewSuitExpire(MFAOInfoEntity MFAOInfo)
		{
			mFAOInfo = MFAOInfo;
			ResultTitle = MFAOResources.Risk_Expired;
			ResultMessage = MFAOResources.Risk_Expired_Msg;
			DoneBTT = StringResources.button_ok;
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);
			// The page raises no property-change notification, so bound texts must be set before
			// this line to appear.
			BindingContext = this;
		}
		private void Done_Clicked(object sender, EventArgs eventArgs)
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				FullWaitingSign.ShowWaitingSign(this);
				ShowAccName = mFAOInfo.Name + " " + mFAOInfo.Lastname;
				// The constructor's entity object is changed here and handed on, not a copy.
				mFAOInfo.WayChoose = NewSuitWayChooseType.NewSuit;

				await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(mFAOInfo));
				// This runs only after the push is awaited, so the waiting sign covers the
				// navigation.
				FullWaitingSign.RemoveWaitingSign(this);
			});
		}
	}
}
