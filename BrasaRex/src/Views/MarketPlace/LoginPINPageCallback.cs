/*
 * Logs a customer in with the PIN typed on a shared OTP confirmation page, then asks for a
 * marketplace pre-payment and routes the user by its result code. The page calls OnConfirmOTP,
 * which authenticates with the stored customer id and the entered value, and requests the
 * pre-payment with the marketplace token only after login succeeds. The pre-payment code then
 * chooses between an error dialog, a limit prompt, a failure screen or a transfer preview, with
 * that UI work posted to the main thread. The lifecycle overrides restyle the page and hide the
 * iOS status bar while it is visible.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TransactionLimit;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Threading.Tasks;
using System.Threading;
using Xamarin.Forms;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.DataSource;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.ViewModels.Callback;
using BrasaRex.Utils;
using BrasaRex.Dao;
using BrasaRex.DTO.Parameter;
using Xamarin.Essentials;

namespace BrasaRex.Views.MarketPlace
{
	public class LoginPINPageCallback : ConfirmOTPCallbackNew
	{
		/// <summary>
		/// Receives login error dialogs; it holds whichever of the two page types the constructor
		/// was given.
		/// </summary>
		private ContentPage _page;
		private string _custIdMd5;
		private CancellationTokenSource _cancelSource;

		public LoginPINPageCallback(MKPViewAllPage page, string custIdMd5, CancellationTokenSource cancelSource)
		{
			_page = page;
			_custIdMd5 = custIdMd5;
			_cancelSource = cancelSource;
		}

		public LoginPINPageCallback(TopUpWebviewPage page, string custIdMd5, CancellationTokenSource cancelSource)
		{
			_page = page;
			_custIdMd5 = custIdMd5;
			_cancelSource = cancelSource;
		}

		/// <summary>
		/// Returns true as soon as login succeeds, even if the pre-payment step later fails. The
		/// pre-payment handling is posted to the main thread, so this method returns without
		/// waiting for that handling or its navigation.
		/// </summary>
		public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPassword)
		{
			bool result = false;
			page.UpdateWaitingSign(true);
			try
			{
				LoginParam param = new LoginParam
				{
					CustIdMd5 = _custIdMd5,
					Password = otpPassword,
					LoginForm = "Returning-PIN",
					LoginBy = LoginBy.Button,
					LoginType = LoginType.PIN,
					IsRemovePageAfterLogin = true
				};
				ResultEntity loginResponse = await PrinoMex.Current.Connection.AuthenUserNew(param);
				if (loginResponse.IsError())
				{
					result = false;
					Device.BeginInvokeOnMainThread(async () =>
					{
						await ErrorUtils.ShowErrorDialog(_page, loginResponse);
					});
				}
				else
				{
					result = true;
					// Reached only after a successful login, and it passes the marketplace token
					// held on the shared instance.
					TransactionEntity prePaymentResult = await PrinoMex.Current.Connection.PreMarketPlacePayment(PrinoMex.Current.MKP_TokenId, null);
					Device.BeginInvokeOnMainThread(async () =>
					{
						// A code outside these four shows the error on the OTP page and ends the
						// posted work.
						if (prePaymentResult.ErrorCode != "0000"
							&& prePaymentResult.ErrorCode != "M0520"
							&& prePaymentResult.ErrorCode != "M0522"
							&& prePaymentResult.ErrorCode != "M0537")
						{
							Device.BeginInvokeOnMainThread(async () =>
							{
								page.UpdateWaitingSign(false);
								await ErrorUtils.ShowErrorDialog(page, prePaymentResult);
							});
							return;
						}

						string Message = "";
						string Available = "";
						if (!string.IsNullOrWhiteSpace(prePaymentResult.ErrorMessage))
						{
							if (prePaymentResult.ErrorCode == "M0520" || prePaymentResult.ErrorCode == "M0522")
							{
								// The message is split at colons, and only the first two parts are
								// used. For example, "Text:500.00" gives Message "Text"; M0520
								// then sets Available to "500.00", and M0522 sets it to ":
								// 500.00". For M0522, an amount of "0.00" becomes "0". A message
								// with no colon shows the error dialog instead.
								string[] parts = prePaymentResult.ErrorMessage.Split(':');
								Message = parts[0];
								if (parts.Length > 1)
								{
									if (prePaymentResult.ErrorCode == "M0520")
									{
										Available = parts[1];
									}
									else if (parts[1] != "0.00")
									{
										Available = ": " + parts[1];
									}
									else
									{
										Available = "0";
									}
								}
								else
								{
									page.UpdateWaitingSign(false);
									await ErrorUtils.ShowErrorDialog(page, prePaymentResult);
									return;
								}
							}
						}

						// Asks for confirmation and, only on OK, opens the limit screen with the
						// extracted amount.
						if (prePaymentResult.ErrorCode == "M0520")
						{
							page.UpdateWaitingSign(false);
							Device.BeginInvokeOnMainThread(async () =>
							{
								if (await page.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel))
								{
									await NavigationUtils.PushPageWithoutTabBar(page,
										new TransactionLimitMain("MKP", null, Available));
								}
							});
						}
						else if (prePaymentResult.ErrorCode == "M0522")
						{
							// The "0" marker from a zero amount suppresses the M0522 dialog
							// entirely.
							if (Available != "0")
							{
								Device.BeginInvokeOnMainThread(async () =>
								{
									page.UpdateWaitingSign(false);
									await page.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel);
								});
							}
						}
						else if (prePaymentResult.ErrorCode == "M0537")
						{
							Device.BeginInvokeOnMainThread(async () =>
							{
								string topMessage = TransactionLimitResources.content_unsuccessful_transaction;
								string bottomMessage = prePaymentResult.ErrorMessage;
								ImageSource imageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
								page.UpdateWaitingSign(false);
								// Replaces the OTP page with the failure screen built from the
								// server message.
								await NavigationUtils.PushAndRemoveNavigationStack(page,
										new TransactionCorrectPage(topMessage, bottomMessage, imageSource), 1);
							});
						}
						else
						{
							// Only code "0000" reaches this branch; success stores the source
							// account before opening the preview.
							if (prePaymentResult.IsError())
							{
								await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new TransferUnsuccessPage(prePaymentResult, true));
							}
							else
							{
								PrinoMex.Current.MKP_From_Account_No = prePaymentResult.FrAccNo;
								await NavigationUtils.NavigateToAsync<CommonPreviewTransferPage, CommonPreviewTransferViewModel>(
								new PreTransferParam(new PreTransferSummaryDataSource(prePaymentResult)));
							}

							// Removes the OTP page after navigating, so going back skips it.
							page.Navigation.RemovePage(page);
						}
					});
				}
			}
			catch (Exception ex)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					ErrorUtils.ShowErrorDialog(page, ex);
				});
			}
			// Clears the entered PIN after every attempt, including failed logins and exceptions.
			page.ClearOTP();
			page.UpdateWaitingSign(false);
			return result;
		}

		public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack)
		{
			base.OnLoadPage(page, otpBox, NavBack);
			try
			{
				// If the resource is missing or is not a Color, the empty catch keeps the default
				// background.
				page.BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["SunflowerYellowColor"];
				NavBack.Text = "";
			}
			catch { }
		}

		public override void OnBackNaviagePage(ConfirmOTPNewPage page)
		{
			// Pops directly without calling the base handler.
			page.Navigation.PopAsync();
		}

		public override void OnAppearing(ConfirmOTPNewPage page)
		{
			base.OnAppearing(page);
			// The status bar is hidden on iOS while this page shows, and OnDisappearing restores
			// it.
			if (Device.RuntimePlatform == Device.iOS)
			{
				DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
			}
		}

		public override void OnDisappearing(ConfirmOTPNewPage page)
		{
			base.OnDisappearing(page);
			if (Device.RuntimePlatform == Device.iOS)
			{
				DependencyService.Get<IStatusBarService>().SetStatusBarHidden(false);
			}
		}
	}
}
