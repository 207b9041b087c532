/*
 * Hosts a web view for one biller's top-up. When the page appears, it reads the "billpay" configs.
 * If one named AIS_PACK lists the biller's ID, it fetches a URL template, fills it with language,
 * platform and a fresh GUID, and loads it in a TopupWebview. The view is given the delegate built
 * by ConfirmClick. That delegate takes a bill ID, fetches bill info, runs a pre top-up payment and
 * routes to a preview, limit, PIN or failure page depending on the result. Tokens and account
 * numbers pass between these calls through PrinoMex.Current, and most UI work is posted to the
 * main thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Exceptions;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.EForm;
using BrasaRex.Views.TransactionLimit;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.DataSource;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.MarketPlace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TopUpWebviewPage : ContentPage
    {
		/// <summary>
		/// Backing fields for the bindable properties below; each setter raises OnPropertyChanged
		/// with the property's name.
		/// </summary>
		string _pageTitle, _webViewSourceUrl;
		bool _isLoading;

		/// <summary>
		/// Set once in the constructor and read for the title, the config match and the GetBillInfo
		/// call.
		/// </summary>
		private BillerEntity _biller;

		/// <summary>
		/// Replaced on every OnAppearing and cleared in OnDisappearing.
		/// </summary>
		TopupWebview topUpWebview;

		public TopUpWebviewPage(BillerEntity biller)
        {
			_biller = biller;

			InitializeComponent();

			// The page is its own binding context, so bindings resolve against PageTitle,
			// WebViewSourceUrl and IsLoading on this class.
			BindingContext = this;
			// Uses NameTH only when the language is exactly "th"; any other value falls back to
			// NameEN.
			PageTitle = PrinoMex.Current.Language.Equals ("th") ? biller.NameTH : biller.NameEN;

			// Stays true until the web view raises LoadFinish.
			IsLoading = true;
        }

		public string PageTitle
		{
			get { return _pageTitle; }
			set { _pageTitle = value; OnPropertyChanged("PageTitle"); }
		}

		public string WebViewSourceUrl
		{
			get { return _webViewSourceUrl; }
			set { _webViewSourceUrl = value; OnPropertyChanged("WebViewSourceUrl"); }
		}

		public bool IsLoading
		{
			get { return _isLoading; }
			set { _isLoading = value; OnPropertyChanged("IsLoading"); }
		}

		protected override async void OnAppearing()
        {
			base.OnAppearing();

			// The sign is removed once the URL config returns, or in the catch if a step throws.
			Device.BeginInvokeOnMainThread(() => FullWaitingSign.ShowWaitingSign(this));

			Task t = null;

			try
			{
				t = null;

				// ConfigValue is matched with Contains, a substring test, so biller ID "12" also
				// matches a value holding "1234". If several AIS_PACK entries match, each starts a
				// request and only the last task is kept in t.
				var urlConfig = await PrinoMex.Current.Connection.ListConfigByConfigName("billpay");

				foreach (var _config in urlConfig.Configs)
				{
					if (_config.ConfigValue.Contains(_biller.BillerID))
					{
						if (_config.ConfigName == "AIS_PACK")
						{
							t = PrinoMex.Current.Connection.GetConfigByConfigName("MKP", "AIS_URL");
						}
					}
				}

				// Only a config whose ConfigValue contains this biller's ID and whose name is
				// "AIS_PACK" sets t. If no config matches, t stays null, and awaiting WhenAll on a
				// null task throws. The catch below then removes the waiting sign, shows an error
				// and leaves the page.
				await Task.WhenAll(t);

				Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));

				// The task has already completed at this point, so Result returns at once without
				// blocking.
				var urlconfig = (t as Task<SystemConfigEntity>).Result;

				// The page is left on three conditions: no entity, an error entity, or an empty
				// template. The alert shows the server's ErrorMessage when an entity exists, and a
				// generic message otherwise.
				if (urlconfig == null || (urlconfig != null && urlconfig.IsError()) || (urlconfig != null && String.IsNullOrEmpty(urlconfig.ConfigValue)))
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						await DisplayAlert(BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_unsuccess_title, urlconfig != null ? urlconfig.ErrorMessage : BrasaRex.Resources.StringResources.error_message_tls_problem, BrasaRex.Resources.StringResources.button_ok);
						await Navigation.PopAsync();
					});
				}
				else
				{
					// Yields "TH" or "EN"; every language other than "th" maps to "EN".
					string language = PrinoMex.Current.Language == "th" ? "th".ToUpper() : "en".ToUpper();

					string platform = Device.RuntimePlatform == Device.iOS ? "iOS" : "Android";

					string uri = String.Empty;

					if (!String.IsNullOrEmpty(urlconfig.ConfigValue))
					{
						// ConfigValue is a composite format string: {0} gets "TH"/"EN", {1} gets
						// "iOS"/"Android", {2} gets a new GUID. A malformed template throws
						// FormatException, and the catch below handles it.
						uri = String.Format(urlconfig.ConfigValue, language, platform, Guid.NewGuid().ToString());
					}

					topUpWebview = new TopupWebview
					{
						Uri = uri,
					};
					// The view is given the delegate before it is placed in the frame; the
					// delegate receives the string that ConfirmClick treats as the bill ID.
					topUpWebview.RegisterAction(ConfirmClick());
                    topUpWebview.LoadFinish += topUpWebview_LoadFinish;
					webViewFrame.Content = topUpWebview;
				}
			}
			catch (Exception)
            {
				Device.BeginInvokeOnMainThread(async () =>
				{
					FullWaitingSign.RemoveWaitingSign(this);
					await DisplayAlert(BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_unsuccess_title, BrasaRex.Resources.StringResources.error_message_tls_problem, BrasaRex.Resources.StringResources.button_ok);
					await Navigation.PopAsync();
				});
            }
		}

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Because OnAppearing runs again on return, the config is refetched and the frame gets
            // a new web view.
            topUpWebview = null;
        }

        /// <summary>
        /// The string argument is ignored; the handler only hides the loading state, and any
        /// exception is swallowed.
        /// </summary>
        void topUpWebview_LoadFinish(object sender, string e)
        {
            try
            {
                IsLoading = false;
            }
            catch (Exception)
            {
            }

        }

        Action<string> ConfirmClick()
        {
            // Declared before assignment so the lambda can call itself when the user picks retry.
            Action<string> act = null;
            // Used only when PreTopupPayment returns null. The back button is hidden, and the
            // submit handler set in SetUnsuccessPage leads to the overview.
            var unsuccessParam = new UnsuccessParam
            {
                IsShowBackButton = false,
                ButtonTitle = BrasaRex.Resources.RoboResources.Robo_ContactUs_Result_btn,
                ResultTitle = BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_unsuccess_title
            };
            act = async (billId) =>
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.ShowWaitingSign(this));

					ResultPayment result = await PrinoMex.Current.Connection.GetBillInfo(billId, _biller.BillerID);

					// The bill lookup fails on three conditions: a null result, Result false
					// together with an error, or an empty ResultValue. Retry runs the same
					// delegate again with the same bill ID, as many times as the user chooses;
					// Cancel goes to the overview.
					if (result == null || (result != null && !result.Result && result.IsError()) || (result != null && String.IsNullOrEmpty(result.ResultValue)))
					{
						Device.BeginInvokeOnMainThread(async () =>
							{
								FullWaitingSign.RemoveWaitingSign(this);

								var isRetry = await DisplayAlert(BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_unsuccess_title, BrasaRex.Resources.StringResources.error_message_tls_problem, BrasaRex.Resources.TravelCardResources.card_apply_retry, BrasaRex.Resources.StringResources.button_Cancel);

								if (isRetry)
								{
									act?.Invoke(billId);
								}
								else
								{
									NavigationUtils.GoToOverviewPage();
								}
							});
						return;
					}

					// Stored on PrinoMex.Current and then read back as the token argument of the
					// next call.
					PrinoMex.Current.Topup_TokenId = result.ResultValue;

					var prePaymentResult = await PrinoMex.Current.Connection.PreTopupPayment(PrinoMex.Current.Topup_TokenId, PrinoMex.Current.MKP_From_Account_No, PrinoMex.Current.TopupFromAccountID, true);

					if (prePaymentResult == null)
					{
						unsuccessParam.ResultMessage = BrasaRex.Resources.StringResources.error_message_tls_problem;
						SetUnsuccessPage(unsuccessParam);
						return;
					}

					#region error

					if (prePaymentResult.IsError())
					{
						// Only M0520 and M0522 give non-empty values; every other code gets ("",
						// ""). For those two codes, when the message has no colon, GetLimitError
						// schedules its own error dialog before the switch runs.
						var limitError = GetLimitError(prePaymentResult);
						string Message = limitError.Item1;
						string Available = limitError.Item2;

						switch (prePaymentResult.ErrorCode)
						{
							// OK opens the transaction limit screen for "MKP", seeded with the
							// available amount; Cancel only closes the dialog.
							case "M0520":
								Device.BeginInvokeOnMainThread(async () =>
								{
									FullWaitingSign.RemoveWaitingSign(this);
									var goToSetting = await DisplayAlert(null, Message, BrasaRex.Resources.StringResources.button_ok, BrasaRex.Resources.StringResources.button_Cancel);

									if (goToSetting)
										{
											await NavigationUtils.PushPageWithoutTabBar(this, new TransactionLimitMain("MKP", null, Available));
										}
									});
								return;
							case "M0522":
								// Available is "0" when the server reported 0.00. In that case no
								// dialog is shown, and the finally removes the waiting sign.
								if (Available != "0")
									{
										Device.BeginInvokeOnMainThread(async () =>
											{
												FullWaitingSign.RemoveWaitingSign(this);
												await DisplayAlert(null, Message + Available, BrasaRex.Resources.StringResources.button_ok, BrasaRex.Resources.StringResources.button_Cancel);
											});
									}
								return;

							case "M0537":
								Device.BeginInvokeOnMainThread(async () =>
								{
									string message = BrasaRex.Resources.TransactionLimitResources.content_unsuccessful_transaction;
									string submsg = prePaymentResult.ErrorMessage;
									ImageSource img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
									FullWaitingSign.RemoveWaitingSign(this);
									await NavigationUtils.PushAndRemoveNavigationStack(this,
										new TransactionCorrectPage(message, submsg, img));
								});
								return;

							// Pushes a PIN page whose callback gets this page, the customer's
							// CustIdMd5 and a new cancellation source; the finally clears the
							// waiting sign.
							case "X03":
								{
									var obj = SyrorelIdentity.Current.CustIdMd5;
									var cancellationTokenSource = new CancellationTokenSource();
									var pinPage = new ConfirmOTPNewPage("",
										BrasaRex.Resources.StringResources.OTPPage_header_page, "",
										new LoginPINPageCallback(this, obj, cancellationTokenSource),
										SyrorelOTPBox.OTPFlow.LoginPIN);

									Device.BeginInvokeOnMainThread(async () => { await Navigation.PushAsync(pinPage); });

									return;
								}

							case "X06":
								Device.BeginInvokeOnMainThread(async () =>
										{
											FullWaitingSign.RemoveWaitingSign(this);
											await DisplayAlert(BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_unsuccess_title, BrasaRex.Resources.StringResources.error_message_tls_problem, BrasaRex.Resources.StringResources.button_ok);
										});
								return;
						}

						// Codes the switch does not handle reach here. For example, ToAccNameEN
						// "My Shop_1" gives the analytics name "MyShop1Payment".
						if (prePaymentResult.ErrorCode.Equals("00070", StringComparison.OrdinalIgnoreCase))
						{
							await PrinoMex.Current.PostPageView("MarketPlaceErrorIneligibleAccount", prePaymentResult.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment");
							PrinoMex.Current.PostEvent(prePaymentResult.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment", "MarketPlaceError", "IneligibleAccount");
						}

						if (prePaymentResult.ErrorCode.Equals("M0490", StringComparison.OrdinalIgnoreCase) || prePaymentResult.ErrorCode.Equals("M0475", StringComparison.OrdinalIgnoreCase))
						{
							await PrinoMex.Current.PostPageView("MarketPlaceErrorPurchaseNotSuccess", prePaymentResult.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment");
							PrinoMex.Current.PostEvent(prePaymentResult.ToAccNameEN.Replace(" ", "").Replace("_", "") + "Payment", "MarketPlaceError", prePaymentResult.ErrorMessage);
						}

						// Every error code that is not handled above ends on this page, built from
						// the full error entity.
						TransferUnsuccessPage unSuccessPage = new TransferUnsuccessPage(prePaymentResult, true);
						Device.BeginInvokeOnMainThread(async () =>
							{
								await Navigation.PushAsync(unSuccessPage);
							});


						return;
					}

                    #endregion

                    // MKP_From_Account_No is the same field passed to PreTopupPayment above, so
                    // later calls use the account number the server returned.
                    PrinoMex.Current.MKP_TokenId = prePaymentResult.MKPTokenId;
					PrinoMex.Current.MKP_From_Account_No = prePaymentResult.FrAccNo;
					var param = new PreTransferParam(new PreTransferSummaryDataSource(prePaymentResult));
					// Cancelling the preview schedules navigation to the overview and returns
					// true.
					param.CancelCommandCallback = () =>
					{
						Device.BeginInvokeOnMainThread(() => NavigationUtils.GoToOverviewPage());
						return true;
					};

					Device.BeginInvokeOnMainThread(async () => await NavigationUtils.NavigateToAsync<CommonPreviewTransferPage, CommonPreviewTransferViewModel>(param));
				}
                catch (Exception)
                {
					// The catch and the finally both remove the sign, so removal runs twice on a
					// failure. The error is shown to the user here, since this async lambda
					// cannot be awaited by its caller.
					FullWaitingSign.RemoveWaitingSign(this);
					Device.BeginInvokeOnMainThread(async () =>
					{
						await DisplayAlert(BrasaRex.Resources.UserProfileResources.RevokeBioResultPage_unsuccess_title, BrasaRex.Resources.StringResources.error_message_tls_problem, BrasaRex.Resources.StringResources.button_ok);
					});
                }
				finally
                {
					FullWaitingSign.RemoveWaitingSign(this);
                }
            };
            return act;
        }

        void SetUnsuccessPage(UnsuccessParam unsuccessParam)
        {
            // The page's submit button leads to the overview; the handler is attached before
            // navigation so it is in place when the page shows.
            unsuccessParam.SubmitButtonClicked += (param_sender1, param_e) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    NavigationUtils.GoToOverviewPage();
                });
            };
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await NavigationUtils.NavigateToAsync<UnsuccessPage, UnsuccessViewModel>(unsuccessParam);
            });

        }

        (string, string) GetLimitError(TransactionEntity prePaymentResult)
        {
            string Message = string.Empty;
            string Available = string.Empty;
            if (!string.IsNullOrWhiteSpace(prePaymentResult.ErrorMessage))
            {
                if (prePaymentResult.ErrorCode == "M0520" || prePaymentResult.ErrorCode == "M0522")
                {
                    // For example, M0520 with "Limit exceeded:5000.00" gives ("Limit exceeded",
                    // "5000.00"). M0522 with "Left:120.00" gives ("Left", ": 120.00"), displayed
                    // as "Left: 120.00", while "Left:0.00" gives Available "0". Only the first two
                    // colon-separated parts are read.
                    var errortext = prePaymentResult.ErrorMessage.Split(':');
                    Message = errortext[0];

                    if (errortext.Length > 1)
                    {
                        if (prePaymentResult.ErrorCode == "M0520")
                        {
                            Available = errortext[1];
                        }
                        else
                        {
                            if (errortext[1] != "0.00")
                            {
                                Available = ": " + errortext[1];
                            }
                            else
                            {
                                Available = "0";
                            }
                        }
                    }
                    else
                    {
                        // With no colon there is no amount to split off, so the raw error goes
                        // through ErrorUtils instead.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            await ErrorUtils.ShowErrorDialog(this, prePaymentResult);
                        });
                    }
                }
            }
            return (Message, Available);
        }
	}
}
