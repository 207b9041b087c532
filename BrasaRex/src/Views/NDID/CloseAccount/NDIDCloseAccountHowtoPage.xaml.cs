/*
 * Shows a Thai or English how-to web page for closing an account and routes the user onward from
 * it. On first appearance the page builds the address from the connection's server URL,
 * close-account path and language file, and hides the loading indicator once the web view has
 * navigated. Next asks the server for a privacy notice and, if needed, for consent, then opens the
 * privacy page, consent page, next step or failure page, with a full-screen waiting sign shown
 * meanwhile. Back returns to the manage-account page and clears stored close-account data.
 */
using System;
using BrasaRex.Services;
using BrasaRex.Views.Loan.LoanManageAccount;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.Helpers;
using BrasaRex.DTO.NDID;
using BrasaRex.Views.Custom;
using System.Threading.Tasks;

namespace BrasaRex.Views.NDID.CloseAccount
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NDIDCloseAccountHowtoPage : ContentPage
	{
		/// <summary>
		/// Set inside the main-thread callback, so the address is assigned only once per page
		/// instance even though OnAppearing runs again when pushed pages are popped.
		/// </summary>
		bool _dataLoaded = false;

		private bool _isActivityIndicatorRunning;
		public bool IsActivityIndicatorRunning
		{
			get { return _isActivityIndicatorRunning; }
			set
			{
				_isActivityIndicatorRunning = value;
				OnPropertyChanged(nameof(IsActivityIndicatorRunning));
			}
		}

		private bool _isShowWaitingSign;
		public bool IsShowWaitingSign
		{
			get { return _isShowWaitingSign; }
			set
			{
				_isShowWaitingSign = value;
				OnPropertyChanged(nameof(IsShowWaitingSign));
			}
		}

		private bool _isShowWebview;
		public bool IsShowWebview
		{
			get { return _isShowWebview; }
			set
			{
				_isShowWebview = value;
				OnPropertyChanged(nameof(IsShowWebview));
			}
		}

		public NDIDCloseAccountHowtoPage()
		{
			NavigationPage.SetHasNavigationBar(this, false); // hide navbar

			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (!_dataLoaded)
			{
				IsActivityIndicatorRunning = true;
				Task.Run(async () => {
					Device.BeginInvokeOnMainThread(async () => {
						// Only the language value "th" selects the Thai file; any other value
						// falls back to English.
						String html= PrinoMex.Current.Language == "th" ? "/resource/Images/CLACC_HowTo_TH.html" : "/resource/Images/CLACC_HowTo_EN.html";

						
						if (html != null)
						{
							html = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDCloseAccountPath + html;
							MyWebView.Uri = html;
						}
						_dataLoaded = true;
					});
				});
			}
		}

		private void MyWebView_Navigated(object sender, EventArgs eventArgs)
		{
			IsActivityIndicatorRunning = false;
		}

		private void Next_Clicked(object sender, EventArgs eventArgs)
		{
			// Acts only while this page is on top of the stack, so taps are ignored once another
			// page sits above it.
			if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDCloseAccountHowtoPage)
			{
				Task.Run(async () =>
				{
					FullWaitingSign.ShowWaitingSign(this);
					ShowResultEntity privacyNoticeResult = await PrinoMex.Current.Connection.NDIDCloseAccountGetPrivacyNotice();
					ShowResultEntity privacyNotice = privacyNoticeResult;
					Device.BeginInvokeOnMainThread(async () => {
						if (!privacyNotice.IsError())
						{
							// ShowStatus is nullable; only an explicit true opens the privacy
							// page, while null or false moves on to the consent check.
							if (privacyNotice.ShowStatus != null && privacyNotice.ShowStatus == true)
							{
								await Navigation.PushAsync(new NDIDPDPACloseAccountPrivacyPage(privacyNotice.PrivacyNotice, NDIDCloseAccountUtils.closeAccount));
								FullWaitingSign.RemoveWaitingSign(this);
							}
							else
							{
								ConsentResultEntity consentResult = await PrinoMex.Current.Connection.NDIDCloseAccountGetConsent(NDIDPDPAHelper.NDIDPDPAConsentFlow.CloseAccounteSaving);
								if (!consentResult.IsError())
								{
									// Same rule for consent: only true opens the consent page,
									// otherwise the flow jumps straight to the next close-account
									// step.
									if (consentResult.ConsentResult != null && consentResult.ConsentResult == true)
									{
										await Navigation.PushAsync(new NDIDPDPACloseAccountConsentPage(consentResult, NDIDCloseAccountUtils.closeAccount));
										FullWaitingSign.RemoveWaitingSign(this);
									}
									else
									{
										NDIDCloseAccountUtils.GoToNextPage(NDIDCloseAccountUtils.closeAccount);
										FullWaitingSign.RemoveWaitingSign(this);
									}
								}
								else
								{
									// A failed consent request shows the unsuccess page with the
									// server's error message.
									await NavigationUtils.PushAndRemoveNavigationStack(
										this,
										new NDIDCloseAccountUnsuccessPage(consentResult.ErrorMessage, null),
										1
									);
									FullWaitingSign.RemoveWaitingSign(this);
								}
							}
						}
						else
						{
							await NavigationUtils.PushAndRemoveNavigationStack(
								this,
								new NDIDCloseAccountUnsuccessPage(privacyNotice.ErrorMessage, null),
								1
							);
							FullWaitingSign.RemoveWaitingSign(this);
						}
					});
				});
			}
		}

		private void Back_Clicked(object sender, EventArgs eventArgs)
		{
			if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDCloseAccountHowtoPage)
			{
				Device.BeginInvokeOnMainThread(async () => {
					// The manage-account page is pushed before the close-account data is cleared
					// and this page is removed, so going back cannot land here again.
					await NavigationUtils.PushAndRemoveNavigationStack(this, new ManageAccountPage(), 0);
					NDIDCloseAccountUtils.ClearCloseAccountData();
					Navigation.RemovePage(this);
				});
			}
		}

		/// <summary>
		/// Returning true consumes the hardware back press, leaving Back and Next as the only ways
		/// off this page.
		/// </summary>
		protected override bool OnBackButtonPressed() {
			return true;
		}
	}
}
