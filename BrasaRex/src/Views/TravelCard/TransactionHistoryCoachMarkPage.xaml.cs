/*
 * Popup coach mark that records "TVCHistory" as shown and closes itself on the first close tap;
 * back presses are consumed, so only the close button dismisses it.
 */
using System;

using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.SAL;
using Rg.Plugins.Popup.Services;
using BrasaRex.Services;

namespace BrasaRex.Views.TravelCard
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionHistoryCoachMarkPage : PopupPage
	{
		bool _closed = false;

		public TransactionHistoryCoachMarkPage()
		{
			InitializeComponent();
		}

		private void CloseButton_Clicked(object sender, EventArgs e)
		{
			// Later taps return early, so the flag is saved and PopAsync runs only once, even on a
			// double tap.
			if (_closed)
				return;
			_closed = true;

			PrinoMex.Current.SetShownCoachmarks("TVCHistory", true);
			_ = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(DependencyService.Get<IAnimationService>().IsAnimationEnabled());
		}

        protected override bool OnBackButtonPressed()
        {
			return true;
		}
    }
}
