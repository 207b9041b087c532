/*
 * Collects a mobile number for a new-customer account application, keeping the entry to digits and
 * at most ten characters, and enables Next only when exactly ten digits are present. Next runs on
 * a background task: it checks the number's format, then asks whether the number belongs to an
 * existing user, passing the shared JHW transaction id and GUID. The answer routes to an
 * existing-user page, an unsuccess page, an error dialog or an OTP page. The nested callback
 * verifies the OTP with the same ids and number and, on success, opens the steps page. UI work
 * from the background task is posted back with Device.BeginInvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Content;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;

namespace BrasaRex.Views.OpenAccOnline.New
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JHWMobilePhonePage : ContentPage
	{
		private bool _isMobileNoValid;
		public bool IsMobileNoValid
		{
			get { return _isMobileNoValid; }
			set { _isMobileNoValid = value; OnPropertyChanged(); }
		}

		private bool _isNextButtonEnabled;
		public bool IsNextButtonEnabled
		{
			get { return _isNextButtonEnabled; }
			set { _isNextButtonEnabled = value; OnPropertyChanged(); }
		}

		private string _mobileNo;

		public string MobileNo
		{
			get { return _mobileNo; }
			set { _mobileNo = value; OnPropertyChanged(); }
		}

		public JHWMobilePhonePage()
		{
			PrinoMex.Current.PostPageViewJadhai("JHMobileNo", "JHApplyAccount_NewCust");

			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);
		}

		/// <summary>
		/// Strips non-digits and caps the length, for example "081-234-5678" becomes "0812345678",
		/// whose length 10 makes it valid.
		/// </summary>
		void MobileNoEntry_TextChanged(object sender, EventArgs e)
		{
			//Filter text number
			StringBuilder digitNumber = new StringBuilder();
			foreach (char c in MobileNo)
			{
				if (c >= '0' && c <= '9')
				{
					digitNumber.Append(c);
				}
			}
			string newNumber = digitNumber.ToString();
			// The property is written back only when characters were removed, so unchanged text
			// raises no extra change notification.
			if (MobileNo.Length != newNumber.Length)
			{
				MobileNo = newNumber;
			}

			const int mobileNoMaxLength = 10;
			// Validity is taken before the cap below, so eleven digits count as invalid here even
			// though the text is then cut to ten.
			bool isEntryMobileEnough = MobileNo.Length == mobileNoMaxLength;

			if (MobileNo.Length > mobileNoMaxLength)
			{
				MobileNo = MobileNo.Remove(mobileNoMaxLength);
			}

			IsMobileNoValid = isEntryMobileEnough;
			UpdateNextButton();
		}

		private void UpdateNextButton()
		{
			IsNextButtonEnabled = IsMobileNoValid;
		}

		private void NextButton_OnClicked(object sender, EventArgs eventArgs)
		{
			// The waiting sign is shown before the background task and each exit path below
			// removes it.
			FullWaitingSign.ShowWaitingSign(this);

			Task.Run(async () =>
			{
				ResultEntity resultMobile = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(MobileNo);
				// A service error and a false format result are handled alike: show a dialog built
				// from the result and stop.
				if (resultMobile.IsError())
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						await ErrorUtils.ShowErrorDialog(this, resultMobile);
						FullWaitingSign.RemoveWaitingSign(this);
					});
					return;
				}
				if (resultMobile.Result == false)
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						await ErrorUtils.ShowErrorDialog(this, resultMobile);
						FullWaitingSign.RemoveWaitingSign(this);
					});
					return;
				}

				int? transId = PrinoMex.Current.JHWTransactionID;
				string guidTransId = PrinoMex.Current.JHWGuidTransactionID;
				ResultEntity result = await PrinoMex.Current.Connection.CheckExistingSYRORELUserJHW(transId, guidTransId, MobileNo);
				FullWaitingSign.RemoveWaitingSign(this);

				Device.BeginInvokeOnMainThread(async () =>
				{
					if (result.IsError())
					{
						// M0379 means the number already belongs to a user; the server message is
						// passed to that page, while a plain true result below opens it with a
						// null message.
						if (result.ErrorCode == "M0379")
						{
							await Navigation.PushAsync(new JHWExistingSYRORELUserPage(result.ErrorMessage));
						}
						else if (result.IsUnsuccessPage == true)
						{
							await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 0);
						}
						else
						{
							await ErrorUtils.ShowErrorDialog(this, result);
						}
					}
					else if (result.Result == true)
					{
						await Navigation.PushAsync(new JHWExistingSYRORELUserPage(null));
					}
					else
					{
						// With no error and a false result, the OTP page is opened using the
						// ResultID from the existing-user check.
						var callback = new MyOTPCallback(this, MobileNo);
						var page = new ConfirmOTPNewPage(
							StringResources.button_back,
							StringResources.OTPPage_header_page,
							result.ResultID,
							callback,
							SyrorelOTPBox.OTPFlow.Normal,
							null,
							null,
							false,
							false,
							false);

						await Navigation.PushAsync(page);
						// The number is cleared only after the OTP page is pushed, so the entry is
						// empty when the user returns here.
						MobileNo = "";
					}
				});

			});
		}

		/// <summary>
		/// Holds the phone page and the number so that OTP verification can use the number and
		/// remove the phone page when it succeeds.
		/// </summary>
		private class MyOTPCallback : ConfirmOTPCallbackNew
		{
			private ContentPage mobilePhonePage;
			string mobileNo;

			public MyOTPCallback(ContentPage mobilePhonePage, string mobileNo)
			{
				PrinoMex.Current.PostPageViewJadhai("JHOTPRequest", "JHApplyAccount_NewCust");
				this.mobilePhonePage = mobilePhonePage;
				this.mobileNo = mobileNo;
			}

			public override void OnBackNaviagePage(ConfirmOTPNewPage page)
			{
				page.Navigation.PopAsync();
			}

			public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
			{
				FullWaitingSign.ShowWaitingSign(page);

				ResultEntity result = await PrinoMex.Current.Connection
					.VerifyOTPRegister(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, mobileNo, otpPasword);

				FullWaitingSign.RemoveWaitingSign(page);

				if (result.IsError())
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						if (result.ErrorCode == "M0379")
						{
							JHWUtils.ResetLanguage();

							if (PrinoMex.Current.IsDeferredDeepLink)
							{
								DeferredDeeplink.ClearDeepLinkData();
							}

							await NavigationUtils.PushAndRemoveNavigationStack(
								page,
								new JHWExistingSYRORELUserPage(result.ErrorMessage),
								1);
						}
						else if (result.IsUnsuccessPage == true)
						{
							await NavigationUtils.PushAndRemoveNavigationStack(
								page,
								new JHWUnsuccessPage(result),
								1);
						}
						else
						{
							await ErrorUtils.ShowErrorDialog(page, result);

							// M0293 is handled after its dialog closes; the product id is read
							// before the JHW data is cleared so the product detail page can still
							// get it.
							if (result.ErrorCode == "M0293")
							{
								var productID = PrinoMex.Current.JHWProductID;

								JHWUtils.ResetLanguage();

								PrinoMex.Current.ClearJHWData();

								if (PrinoMex.Current.IsDeferredDeepLink)
								{
									DeferredDeeplink.ClearDeepLinkData();
								}

								await NavigationUtils.PushAndRemoveNavigationStack(page, new ContentDetailPage(productID), 1);
							}
						}
					});
					// On any error the OTP box is cleared and false is returned; navigation was
					// already posted to the main thread.
					page.ClearOTP();
					return false;
				}

				if (PrinoMex.Current.IsDeferredDeepLink)
				{
					await PrinoMex.Current.Connection
						.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID,
							PrinoMex.Current.JHWTransactionID.ToString(),
							DeferredDeeplink.DeeplinkStatus.Apply,
							mobileNo);
				}

				// The customer id is the MD5 hash of the mobile number.
				JHWUtils.JHWCustID = JHWUtils.CreateMD5(mobileNo);
				Device.BeginInvokeOnMainThread(async () =>
				{
					PrinoMex.Current.JHWOption = 1;
					await page.Navigation.PushAsync(new JHWStepsPage());
					// Both the OTP page and the phone page are removed after the steps page is
					// pushed, so Back from the steps page does not return to them.
					page.Navigation.RemovePage(page);
					mobilePhonePage.Navigation.RemovePage(mobilePhonePage);
				});

				return true;
			}

			public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
			{
				base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);
				// Substring(6) of a ten-digit number keeps the last four digits, for example
				// "0812345678" shows "5678".
				lblMobileNo.Text = string.Format(StringResources.OTPBox_mobile_no_format, mobileNo.Substring(6));
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the hardware back button, so this page cannot be left that
			// way.
			return true;
		}
	}
}
