/*
 * Shows a consent terms document in a WebView and lets the customer continue only after ticking
 * the checkbox and scrolling near the bottom. On its first appearance it fetches the terms URL for
 * subtype "41", adds a timestamp query parameter and loads it. If loading fails, it retries twice
 * and then replaces itself with an unsuccess page. Tapping Next runs a chain of steps: download
 * the terms image, submit consent, insert a log summary, pre-validate the user and save the draft.
 * Each step that fails shows an alert or unsuccess page and stops the chain; after all succeed,
 * this page is replaced by the PIN setup OTP page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;
using System.Linq;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Screens.Info;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.Common;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.OTP;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SYRORELConsentTermPage : ContentPage {
		#region Constructor

		/// <summary>
		/// Backing field for IsEnableButton, which raises a change notification; CheckEnableButton
		/// sets NextButton.IsEnabled directly and does not go through this property.
		/// </summary>
		private bool isEnableButton;

		public bool IsEnableButton {
			get => isEnableButton;
			set { isEnableButton = value; OnPropertyChanged(nameof(IsEnableButton)); }
		}
		private bool nextButtonClicked;

		private const int delayTime = 1000;
		private const int delayTimeError = 3000;
		/// <summary>
		/// retry1 counts WebView load errors, so with MAX_RETRY of 2 the terms are loaded at most
		/// three times in total before NotifyFailed runs.
		/// </summary>
		private const int MAX_RETRY = 2;
		private int retry1 = 0;
		/// <summary>
		/// Save point passed to IFinHelper.IFinSaveDraft as the last step of the Next chain.
		/// </summary>
		private int lastSavePoint = 23;
		/// <summary>
		/// Remembers a successful terms download, so tapping Next again after a later step fails
		/// skips the download.
		/// </summary>
		private bool saveToPhotoAlbum1 = false;
		/// <summary>
		/// Makes NotifyFailed one-shot, so repeated load errors push the unsuccess page only once.
		/// </summary>
		private bool failed = false;
		/// <summary>
		/// OnAppearing runs every time the page is shown; this flag keeps the terms from being
		/// fetched more than once.
		/// </summary>
		private bool loaded = false;
		private const string subTypeTerm = "41";
		/// <summary>
		/// Latched: once set to true by scrolling, nothing in this page sets it back to false.
		/// </summary>
		private bool isScrolledToBottom = false;

		public SYRORELConsentTermPage() {
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			// Six steps with step 4 as the current one.
			Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);

			// Any TermCheckedBox sending this message makes the page recompute whether Next is
			// enabled.
			MessagingCenter.Subscribe<TermCheckedBox>(this, "esignature-checkbox-action", (sender) => {
				CheckEnableButton();
			});
			MessagingCenter.Subscribe<TermCheckedBox>(this, "esignature-openterm-action", (sender) => {
				FullWaitingSign.ShowWaitingSign(this);
			});
		}

		/// <summary>
		///  เพิ่มส่วน step bar control
		/// </summary>
		private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
		{
			List<StepBarControl.DataModel> list = new List<StepBarControl.DataModel>();
			var registerHeadNumberDetail = IFinResources.ifinconfirminformation_regis_confirm_button;
			// Builds one model per step, all with the same title; for 6 steps with iActive 4,
			// steps 1–4 are active, step 4 is current, and steps 5–6 are inactive.
			for (int i = 1; i <= totalStep; i++)
			{
				list.Add(new StepBarControl.DataModel()
				{
					IsActive = (i <= iActive) ? true : false,
					IsCurrentStep = (i == iActive) ? true : false,
					DisplayNumber = String.Format("{0:#}", i),
					DisplayTitle = registerHeadNumberDetail,
				});
			}
			StackStatusBar.Children.Add(new StepBarControl(list, styleX));


			// Spacer between the step bar and the content below it.
			StackStatusBar.Children.Add(new BoxView()
			{
				HeightRequest = 10
				
			});
			
		}

		private void CheckEnableButton() {
			// Both conditions are needed: the checkbox must be ticked and the user must have
			// scrolled near the bottom at least once.
			NextButton.IsEnabled = Term1.Checked && isScrolledToBottom;
		}

		private async Task OnLoadTerms1() {

			var urlTerm = await GetUrlTerms(subTypeTerm);
			Device.BeginInvokeOnMainThread(() => {
				// Assigning an empty value first means the following URL is always a change from
				// the previous value.
				WebView1.Uri = "";
				WebView1.Uri = urlTerm;
				WebView1.WidthRequest = DeviceInfo.Current.ScreenWidth;
			});
		}

		private async Task<string> GetUrlTerms(string subtypeterm) {
			string termUrl = "";
			WebContentEntity terms = await PrinoMex.Current.Connection.GetContentTermAndCond(subtypeterm, PrinoMex.Current.Language);
			if (terms != null && !terms.IsError()) {
				// Picks the Thai path when the app language is "th"; any other language uses the
				// English path.
				termUrl = Helper.ObjToStr( PrinoMex.Current.Language == "th" ? terms.HTMLPathTH : terms.HTMLPathEN);
				if (!Helper.IsNoValue(termUrl)) {
					// A leading "~" marks a server-relative path; for example "~/t/a.html" becomes
					// ServerUrl + ServicePath + "/t/a.html".
					if (termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase)) {
						termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + termUrl.Substring(1);
					}
					// A fixed en-AU culture keeps the 14-digit ddMMyyyyHHmmss stamp in the
					// Gregorian calendar whatever the device culture is.
					string curentDate = DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
					// Appends the stamp as a version parameter, using "&" if the URL already has a
					// query string.
					if (termUrl.Contains("?")) {
						termUrl = termUrl + "&version=" + curentDate;
					} else {
						termUrl = termUrl + "?version=" + curentDate;
					}
				}
			} else {
	            // On a null or error result the alert is shown and the method returns an empty
	            // string, so the WebView is given an empty URL.
	            Device.BeginInvokeOnMainThread(async () => {
	                await Application.Current.MainPage.DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
	            });
			}
			return termUrl;
		}

		private async Task NotifyFailed() {
            try {
                if (failed) {
                    return;
                }
                failed = true;
                ResultEntity result = new ResultEntity() {
                    ErrorCode = string.Empty,
                    ErrorMessage = DigitalLendingResources.register_detail_confirm_page_ncb_error_message1
                };
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, DigitalLendingResources.register_result_error_title), 1);
            } catch (Exception e) {
                Helper.DebugError(this, e);
            }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sends the transaction ID and GUID from the draft model with SYRORELTerm set to true.
		/// Only on success is the flag copied into ESigSaveTerm, so the later draft save carries
		/// it. An exception returns false without showing anything to the user.
		/// </summary>
		private async Task<bool> SubmitConsentTerm() {
			try {
				long? Transaction_ID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
				string GUID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID;
				bool? syrorelTerm = true;
                var submitConsentTermResult = await PrinoMex.Current.Connection.NewESignatureSubmitConsent(Transaction_ID, GUID, SYRORELTerm: syrorelTerm);
                if (submitConsentTermResult.IsError()) {
                    // IsUnsuccessPage decides between replacing the page with an unsuccess page
                    // and only showing an alert; .Value throws if it is null, and the catch then
                    // returns false.
                    if (submitConsentTermResult.IsUnsuccessPage.Value) {
                        Device.BeginInvokeOnMainThread(async () => {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(submitConsentTermResult), 1);
                        });
                    } else {
                        Device.BeginInvokeOnMainThread(async () => {
                            await IFinHelper.ShowErrorDisplayAlert(this, submitConsentTermResult);
                        });
                    }
                    return false;
                }

				IFinSaveDraftModel.Instance.ESigSaveTerm.SYRORELTerm = syrorelTerm.Value;
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// Uploads a document. It returns true on success. Error M0507 shows an error and returns
		/// false. Error X09 starts polling every 5 seconds until the deadline: a ResultValue of
		/// "-1" re-sends the upload, 1–9 keeps waiting, "10" ends with true, and any other value
		/// also loops again. Other errors return false.
		/// </summary>
		private async Task<bool> TryUploadDocToDestination(string draftIdX, int sequenceX, byte[] fileBytesX, string docCodeX, string cifNoX, string fileNameX) {
			try {
				string delayTimeoutMinStr = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
				// The deadline is DELAY_TIMEOUT_MIN minutes from now, with 5 passed as the
				// fallback to Helper.ObjToInt; for example "3" gives three minutes.
				DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(delayTimeoutMinStr, 5));
				string draftId = draftIdX;     //	GUID
				int sequence = sequenceX;
				byte[] fileBytes = fileBytesX;
				string docCode = docCodeX;
				string cifNo = cifNoX;
				string fileName = fileNameX;
				bool callInterval = true;
				ResultEntity result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestination(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                if (callInterval && !result.IsError()) {
                    return true;
                }
                if (callInterval && result.IsError() && result.ErrorCode.ToUpper() == "M0507") {
                    if (result.IsUnsuccessPage.Value) {
                        Device.BeginInvokeOnMainThread(async () => {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                        });
                    } else {
                        Device.BeginInvokeOnMainThread(async () => {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }
                    callInterval = false;
                    return false;
                }
                if (callInterval && result.IsError() && result.ErrorCode == "X09") {
                    //interval
                    while (true) {
                        if (DateTime.Now > expireTime) {
                            result = new ResultEntity() { ErrorCode = "X09", ErrorMessage = $"{StringResources.error_message_network} (X09)" };
                            Device.BeginInvokeOnMainThread(async () => {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            });
                            return false;
                        }
                        await Task.Delay(5000);
                        result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestinationInterval();
                        if (result.ResultValue == "-1") {
                            result = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestination(draftId, sequence, fileBytes, docCode, cifNo, fileName);
                        } else if (Helper.ObjToInt(result.ResultValue) >= 1 && Helper.ObjToInt(result.ResultValue) <= 9) {
                            continue;
                        } else if (result.ResultValue == "10") {
                            break;
                        }
                    }
                    return true;
                }
				return false;
			} catch (Exception) {
				string name = GetType().Name;
				return false;
			}
		}

		/// <summary>
		/// PreValidateCreateUser T+1
		/// </summary>
		private async Task<bool> ESignaturePreValidateCreateUser() {
			try {
				// Builds the request from the saved draft and the opened account number; AccType 0
				// means saving, as noted below.
				ESignUserInfoDataModel request = new ESignUserInfoDataModel();
				request.RegisType = null;
				request.RegisChannel = "";
				request.CitizenID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
				request.CIFID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
				request.DOB = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date;
				request.AccType = 0; // AccType=0-Saving,1-Credit,2-Debit
				request.AccountNo = IFinSaveDraftModel.Instance.ResultOpenAccount.AccNo;
				request.Email = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email;
				request.MobileNoOTP = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone;
				request.MobileCountryID = null;
				// The transaction ID is sent as a string reference code.
				request.TranRefCode = Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID);
				request.Language = "";
				ResultEntity result = await PrinoMex.Current.Connection.NewESignaturePreValidateCreateUser(request);
                if (result.IsError()) {
                    if (result.IsUnsuccessPage.Value) {
                        Device.BeginInvokeOnMainThread(async () => {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                        });
                    } else {
                        Device.BeginInvokeOnMainThread(async () => {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }
                    return false;
                }
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>
		///  InsertLogSummary
		/// </summary>
		private async Task<bool> InsertLogSummary(string idCode) {
			try {
				ResultEntity result = new ResultEntity();
				// Logs the given step code against the current transaction with flag "Y"; the Next
				// chain passes "EIFIN033".
				result = await PrinoMex.Current.Connection.NewESignatureInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, "Y");
                if (result.IsError()) {
                    Device.BeginInvokeOnMainThread(async () => {
                        // Comparing the nullable with true sends a null IsUnsuccessPage to the
                        // alert branch instead of throwing.
                        if (result.IsUnsuccessPage == true) {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                        } else {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        }
                    });
                    return false;
                }
				return true;
			} catch (Exception) {
				var name = this.GetType().Name;
				return false;
			}
		}

		#endregion
		#region Overrides

		/// <summary>
		/// async void, so exceptions are caught here. The page view is tagged on every appearance.
		/// The finally block also runs on the early return, which removes any waiting sign left
		/// from before.
		/// </summary>
		protected override async void OnAppearing() {
			try {
				base.OnAppearing();
				Title = "SYRORELTandCs";
				IFinHelper.TagPostPageView(this);
				if (loaded) {
					return;
				}
				loaded = true;
				FullWaitingSign.ShowWaitingSign(this);
				await OnLoadTerms1();

			} catch (Exception e) {
				Helper.DebugError(this, e);
			} finally {
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

        /// <summary>
        /// Returning true consumes the hardware back button, so the page can only be left through
        /// its own controls.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            return true;
        }

		#endregion
		#region Event Handlers

		private async void NextButton_OnClicked(object sender, EventArgs e) {
			try {
				// This flag blocks a second tap while a submit chain is still running. It is
				// cleared when the chain finishes, and also when an exception is thrown, so the
				// button can be tapped again.
				if (nextButtonClicked) {
					return;
				}
				nextButtonClicked = true;
				FullWaitingSign.ShowWaitingSign(this);
				// The waiting sign is shown for one second before any work starts.
				await Task.Delay(delayTime);
				// Each later step runs only if every earlier step returned true; the first failure
				// skips the rest.
				bool result = true;
				if (result && !saveToPhotoAlbum1) {
					saveToPhotoAlbum1 = await IFinHelper.DownloadTermAndCon(6, Helper.ObjToInt(subTypeTerm), PrinoMex.Current.Language, 1024, "jpg", 100);
					result = saveToPhotoAlbum1;
				}
				if (result) { 						
					result = await SubmitConsentTerm();
				}
				if (result) {
					result = await InsertLogSummary("EIFIN033");
				}
				if (result) {
					result = await ESignaturePreValidateCreateUser();
				}
				if (result) {
					result = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
				}
				if (result) {
					// The push happens only if this page is still on top, so a page the user has
					// moved to in the meantime is not replaced.
					var top = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
					// Verify not going back
					if (top is SYRORELConsentTermPage) {
						// Changes the title before tagging, so the analytics page view is recorded
						// under the PIN setup name.
						Title = "SYRORELSetupPIN1st";
						IFinHelper.TagPostPageView(this);

						var pageConfirmOTPNewPage = new ConfirmOTPNewPage(RegisterResources.Back, IFinResources.esig_new_confirmsetuppin_subtitle, "", new ESigNewCusRegisterPinCallback(), SyrorelOTPBox.OTPFlow.New_PIN, null, null, true, true, true);
						await TaskUtils.SafeInvoke(async () => { 
							await NavigationUtils.PushAndRemoveNavigationStack(this, pageConfirmOTPNewPage, 1);
						});
					}
				} else {
					FullWaitingSign.RemoveWaitingSign(this);
				}
				nextButtonClicked = false;
			} catch (Exception ex) {
				var name = this.GetType().Name;
				Helper.DebugError(this, ex);
				nextButtonClicked = false;
			} finally {
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}
		private async void BackButton_Clicked(object sender, EventArgs e) {
			await NavigationUtils.PopPage(this);
		}

		/// <summary>
		/// Re-checks the button once the document has loaded.
		/// </summary>
		protected void WebView_LoadingFinish(object sender, EventArgs e) {
			CheckEnableButton();
		}
		protected async void WebView_LoadingError(object sender, EventArgs e) {
			// The first two errors each wait three seconds and fetch the URL again; the third
			// error calls NotifyFailed.
			if (retry1 < MAX_RETRY) {
				retry1++;
				await Task.Delay(delayTimeError);
				await OnLoadTerms1();
			} else {
				await NotifyFailed();
			}
		}

		private void ScrollView_Scrolled(object sender, ScrolledEventArgs e) {
			try {
				ScrollView mScrollView = (ScrollView)sender;
				// Counts as the bottom when less than 21 units of content remain; for example
				// ContentSize 2000, Height 800 and ScrollY 1185 leave 15, which sets the flag.
				if ((mScrollView.ContentSize.Height - mScrollView.Height - e.ScrollY) < 21) {
					isScrolledToBottom = true;
				}
				CheckEnableButton();
			} catch (Exception ex) {
				Helper.DebugError(this, ex);
			}
		}
		#endregion
	}
}
