/*
 * Collects a phone number, keeps it to ten digits and enables Next only once ten digits are
 * present. Next runs a background task that checks the number's format and then whether a user
 * already exists for it, using the NDID transaction IDs held on PrinoMex.Current. The result leads
 * to the existing-user page, the unsuccess page, an error dialog, or the OTP page with the nested
 * callback. After the OTP is verified, the callback optionally updates the deep-link campaign
 * status, stores NDIDCustID and replaces both this page and the OTP page with the next step.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Content;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BrasaRex.Views.NDID
{
	public partial class NDIDMobilePhonePage : ContentPage
	{
		bool _isMobileNoValid;
		public bool IsMobileNoValid
		{
			get => _isMobileNoValid;
			set
			{
				_isMobileNoValid = value;
				OnPropertyChanged();
			}
		}

		bool _isNextButtonEnabled;
		public bool IsNextButtonEnabled
		{
			get => _isNextButtonEnabled;
			set
			{
				_isNextButtonEnabled = value;
				OnPropertyChanged();
			}
		}

		string _mobileNo;
		public string MobileNo
		{
			get => _mobileNo;
			set
			{
				_mobileNo = value;
				OnPropertyChanged();
			}
		}

		public NDIDMobilePhonePage()
		{
			PrinoMex.Current.PostPageView("ApplyNewUserVerifyPhoneNumber", "ApplyNewUser");

			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}

		/// <summary>
		/// Rewrites MobileNo to its digits only and caps it at ten, e.g. "08-1234 56789" becomes
		/// "08123456789" (11 digits) and is then cut to "0812345678".
		/// </summary>
		void MobileNoEntry_TextChanged(object sender, EventArgs e)
		{
			var digits = new StringBuilder();
			foreach (var c in MobileNo)
			{
				if (c >= '0' && c <= '9')
				{
					digits.Append(c);
				}
			}
			var textStripped = digits.ToString();

			if (MobileNo.Length != textStripped.Length) 
			{
				MobileNo = textStripped;
			}

			var digitCount = 10;
			// Validity is computed before truncation, but any longer input is cut to exactly ten
			// digits, so the flag still matches the final value.
			var isMobileNoValid = MobileNo.Length >= digitCount;
				
			if (MobileNo.Length > digitCount)
			{
				MobileNo = MobileNo.Remove(digitCount);
			}

			IsMobileNoValid = isMobileNoValid;
			UpdateNextButton();
		}

		void UpdateNextButton()
		{
			IsNextButtonEnabled = IsMobileNoValid;
		}

		/// <summary>
		/// The background task is not awaited, so the handler returns at once. Every dialog and
		/// navigation inside it is marshalled back to the main thread.
		/// </summary>
		async void NextButton_OnClicked(object sender, EventArgs eventArgs)
		{
			FullWaitingSign.ShowWaitingSign(this);

			Task.Run(async () =>
			{
				var resultMobile = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(MobileNo);
				// A call error and a false result are handled alike: show the dialog, remove the
				// waiting sign and stop before the user lookup.
				if (resultMobile.IsError())
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						await ErrorUtils.ShowErrorDialog(this, resultMobile);

						FullWaitingSign.RemoveWaitingSign(this);
					});
					return;
				}

				if (!resultMobile.Result)
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						await ErrorUtils.ShowErrorDialog(this, resultMobile);

						FullWaitingSign.RemoveWaitingSign(this);
					});
					return;
				}

				var transactionID = PrinoMex.Current.NDIDTransactionID;
				var guidTransactionID = PrinoMex.Current.NDIDGuidTransactionID;
				var result = await PrinoMex.Current.Connection.CheckExistingSYRORELUser(transactionID, guidTransactionID, MobileNo);

				FullWaitingSign.RemoveWaitingSign(this);

				Device.BeginInvokeOnMainThread(async () =>
				{
					if (result.IsError())
					{
						// M0379 clears FlagFlowNew and opens the existing-user page with the
						// server's message.
						if (result.ErrorCode == "M0379")
						{
							PrinoMex.Current.FlagFlowNew = false; //ไป flow change
							await Navigation.PushAsync(new NDIDExistingSYRORELUserPage(result.ErrorMessage));
						}
						else if (result.IsUnsuccessPage == true)
						{
							// แสดงหน้า unsuccess
							await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
						}
						else
						{
							await ErrorUtils.ShowErrorDialog(this, result);
						}
					}
					else if (result.Result)
					{
						// A true result opens the same existing-user page without a message.
						await Navigation.PushAsync(new NDIDExistingSYRORELUserPage());
					}
					else
					{
						// A false result with no error leads to OTP confirmation. The callback
						// keeps its own copy of the number, so clearing the field below does not
						// affect it.
						var callback = new MyOTPCallback(this, MobileNo);
						await Navigation.PushAsync(
							new ConfirmOTPNewPage(StringResources.button_back,
								StringResources.OTPPage_header_page,
								result.ResultID, callback));


						// Clears the entry, so returning to this page shows an empty field.
						MobileNo = "";
					}
				});
			});
		}

		/// <summary>
		/// Returning true consumes the hardware back press, so it does nothing on this page.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return true;
		}

		class MyOTPCallback : ConfirmOTPCallbackNew
		{
			ContentPage mobilePhonePage;
			string mobileNo;

			public MyOTPCallback(ContentPage mobilePhonePage, string mobileNo)
			{
				// Runs on construction, which happens once per successful Next tap.
				PrinoMex.Current.PostPageView("ConfirmOtpForVerifyPhoneNumber", "ApplyNewUser");

				this.mobilePhonePage = mobilePhonePage;
				this.mobileNo = mobileNo;
			}

			public override void OnBackNaviagePage(ConfirmOTPNewPage page)
			{
				page.Navigation.PopAsync();
			}

			/// <summary>
			/// Returns false only when OTP verification fails. It returns true even if the campaign
			/// update fails, in which case the user stays on the OTP page with a dialog.
			/// </summary>
			public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
			{
				FullWaitingSign.ShowWaitingSign(page);

				var isProcess = true;

				var resultUserResgister = await PrinoMex.Current.Connection.VerifyOTPRegister(PrinoMex.Current.NDIDTransactionID,
					PrinoMex.Current.NDIDGuidTransactionID, mobileNo, otpPasword);
				if (resultUserResgister.IsError())
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						if (resultUserResgister.ErrorCode == "M0379")
						{
							PrinoMex.Current.FlagFlowNew = false; //ไป flow change
							NDIDUtils.ResetLanguage(page);
							if (PrinoMex.Current.IsDeferredDeepLink)
							{
								DeferredDeeplink.ClearDeepLinkData();
							}

							await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDExistingSYRORELUserPage(resultUserResgister.ErrorMessage), 1);
							FullWaitingSign.RemoveWaitingSign(page);
						}
						else if (resultUserResgister.IsUnsuccessPage == true)
						{
							// แสดงหน้า unsuccess
							await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(resultUserResgister), 1);
							FullWaitingSign.RemoveWaitingSign(page);
						}
						else
						{
							await ErrorUtils.ShowErrorDialog(page, resultUserResgister);

							// M0293 resets language and NDID data after the dialog and opens the
							// product's content page. The product ID is read before ClearNDIDData
							// runs.
							if (resultUserResgister.ErrorCode == "M0293")
							{
								var productID = PrinoMex.Current.NDIDProductID;

								NDIDUtils.ResetLanguage(page);
								PrinoMex.Current.ClearNDIDData();

								if (PrinoMex.Current.CurrentFlowName == 1)
									PrinoMex.Current.FlagFlowNew = false;
								if (PrinoMex.Current.IsDeferredDeepLink)
								{
									DeferredDeeplink.ClearDeepLinkData();
								}
								await NavigationUtils.PushAndRemoveNavigationStack(page, new ContentDetailPage(productID), 1);

								FullWaitingSign.RemoveWaitingSign(page);
							}
							else
							{
								FullWaitingSign.RemoveWaitingSign(page);
							}

						}
					});
					// Runs immediately, without waiting for the main-thread dialog or navigation
					// queued above.
					page.ClearOTP();

					return false;
				}

				// The campaign status is only updated for deferred deep links. A false result sets
				// isProcess so that navigation to the next step is skipped.
				if (PrinoMex.Current.IsDeferredDeepLink)
				{
					var resultNdidCampaignStatus = await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(
						PrinoMex.Current.DeepLinkTranID, // รหัสทรานแซกชั่น
						PrinoMex.Current.NDIDTransactionID.ToString(), // NDIDTransactionID
						DeferredDeeplink.DeeplinkStatus.Apply,
						mobileNo // เบอร์ติดต่อกลับ จาก หน้า OTP register
					);

					if (!resultNdidCampaignStatus.Result)
					{
						isProcess = false;
						Device.BeginInvokeOnMainThread(async () =>
						{
							await ErrorUtils.ShowErrorDialog(page, resultNdidCampaignStatus);
							FullWaitingSign.RemoveWaitingSign(page);
						});
					}
				}

				if (isProcess)
				{
					// Stores the value CreateMD5 returns for the verified number.
					NDIDUtils.NDIDCustID = NDIDUtils.CreateMD5(mobileNo);
					Device.BeginInvokeOnMainThread(async () =>
					{
						PrinoMex.Current.NDIDOption = 1;

						// Production builds always go to NDIDStepsPage. Other builds open MockMode
						// instead when mock mode is on.
						if (PrinoMex.IsProductionBuild)
						{
							await page.Navigation.PushAsync(new NDIDStepsPage());
						}
						else
						{
							// Development Build

							if (NDIDUtils.IsMockMode)
							{
								await page.Navigation.PushAsync(new MockMode(false));
							}
							else
							{
								await page.Navigation.PushAsync(new NDIDStepsPage());
							}
						}

						// Both the OTP page and the phone page are removed after the push, so back
						// navigation from the next step skips them.
						page.Navigation.RemovePage(page);
						mobilePhonePage.Navigation.RemovePage(mobilePhonePage);
						FullWaitingSign.RemoveWaitingSign(page);
					});
				}
				return true;
			}

			public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
			{
				base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);

				// Substring(6) on the ten-digit number leaves its last four digits, e.g.
				// "0812345678" gives "5678". This needs at least six characters, and the callback
				// is only created after Next, which requires ten.
				lblMobileNo.Text = string.Format(StringResources.OTPBox_mobile_no_format, mobileNo.Substring(6)); // แสดง 4 ตัวท้าย
			}
		}

	}
}
