/*
 * Shows a car-for-cash loan application as a four-step timeline, with one action button whose
 * label and target follow the application's state. Each time the page appears, Loading runs on a
 * background task. It fetches the status record and, depending on the status, either a
 * required-document list or pre-approval figures. It then switches to the main thread to set the
 * button text and build the four step rows. GetApplyStatus turns the state/status pair into a
 * current step and outcome, and every row helper and the click handler read the first entry of the
 * static Application.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.PersonalLoan;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Car4CashApplicationStatusPage : ContentPage
	{
		/// <summary>
		/// Backing fields for the four timeline rows, one per APPLY_STEP from FIRST to FORTH, all
		/// assigned together by CreateDataNew.
		/// </summary>
		private ActionModel _firstAction;
		private ActionModel _secondAction;
		private ActionModel _thirdAction;
		private ActionModel _forthAction;
		private string _buttonText;
		#region Public Properties
		/// <summary>
		/// Each setter raises a change notification, so the XAML rows bound to this page redraw
		/// when CreateDataNew assigns a new ActionModel.
		/// </summary>
		public ActionModel FirstAction
		{
			get { return _firstAction; }
			set
			{
				_firstAction = value;
				OnPropertyChanged("FirstAction");
			}
		}

		public ActionModel SecondAction
		{
			get { return _secondAction; }
			set
			{
				_secondAction = value;
				OnPropertyChanged("SecondAction");
			}
		}

		public ActionModel ThirdAction
		{
			get { return _thirdAction; }
			set
			{
				_thirdAction = value;
				OnPropertyChanged("ThirdAction");
			}
		}

		public ActionModel ForthAction
		{
			get { return _forthAction; }
			set
			{
				_forthAction = value;
				OnPropertyChanged("ForthAction");
			}
		}

		public string ButtonText
		{
			get { return _buttonText; }
			set
			{
				_buttonText = value;
				OnPropertyChanged("ButtonText");
			}
		}
		#endregion

		private enum BUTTON_STATE
		{
			NONE,
			REQUESTDOCUMENT,
			APPROVED
		}
		private BUTTON_STATE _buttonState;
		/// <summary>
		/// Static, so it is shared by every instance of this page and keeps its last loaded value
		/// between visits. Everything below reads only applicationStatus[0].
		/// </summary>
		public static C4CListApplicationStatus Application;
		private int _applyType;
		private bool _isShowAllSignGuide;
		/// <summary>
		/// Filled by Loading only when the status is preapproved and the state is wait_approval.
		/// The preapproved button branch reads it.
		/// </summary>
		private C4CListPreApproveCredit _preApproveDetails;

		public Car4CashApplicationStatusPage()
		{
			try
			{
				InitializeComponent();
				NavigationPage.SetHasNavigationBar(this, false);
				// The page is its own binding context, so the XAML binds directly to FirstAction
				// through ForthAction.
				BindingContext = this;
			}
			catch (Exception error)
			{
				Helper.DebugError(this, error);
				ErrorUtils.ShowErrorDialog(this, error);
			}
		}

		private async Task Loading()
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);

				// The customer id and reference number come from the shared feedback model, which
				// must already be populated before this page appears.
				var resultApplicationStatus = await PrinoMex.Current.Connection.C4CGetApplicationStatus(Car4CashFeedBackModel.FeedBackModel.custID, Car4CashFeedBackModel.FeedBackModel.fenlarexRefNo);

				if (!resultApplicationStatus.IsError())
				{
					// The reply is a list of results: ResultID "1" carries the status JSON, and
					// the optional "2" carries JSON whose type depends on the status.
					var response = resultApplicationStatus.Result.Find(x => x.ResultID == "1");
					var requireDocResponse = resultApplicationStatus.Result.Find(x => x.ResultID == "2");

					if (!response.IsError())
					{
						var jsonResponse = response.ResultValue;
						Application = DeserializeObject<C4CListApplicationStatus>(jsonResponse);
						// This compares case-sensitively, while the preapproved check below
						// lowercases first, so "Resubmit" would not match here.
						if (Application.applicationStatus[0].appStatus.Equals("resubmit"))
						{
							if (requireDocResponse != null)
							{
								// Stored on the shared draft model for the document-photo page
								// that the resubmit button opens.
								Car4CashDraftModel.Current.ReqDocList = DeserializeObject<DGLRequireDocumentList>(requireDocResponse.ResultValue);
							}
						}
						else if (Application.applicationStatus[0].appStatus.ToLower().Equals("preapproved") &&
							Application.applicationStatus[0].appState.Equals("wait_approval"))
						{
							if (requireDocResponse != null)
							{
								_preApproveDetails = DeserializeObject<C4CListPreApproveCredit>(requireDocResponse.ResultValue);
							}
						}
					}

					// Loading runs through Task.Run, so the button and row updates are posted back
					// to the main thread.
					if (Application != null)
					Device.BeginInvokeOnMainThread(() =>
					{
						CheckShowButton();
						CreateDataNew();
						BindingContext = this;
					});
				}
			}
			catch (Exception error)
			{
				Helper.DebugError(this, error);
				await ErrorUtils.ShowErrorDialog(this, error);
			}
			finally
			{
				// Runs on both success and failure, so the spinner never stays up after an error.
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				// The result is not awaited, so OnAppearing returns at once and Loading handles
				// its own errors.
				Task.Run(Loading);
			}
			catch (Exception error)
			{
				Helper.DebugError(this, error);
			}
		}

		/// <summary>
		/// Keep these cases in step with OnButtonClicked, which branches on the same state/status
		/// pairs to pick where the button goes.
		/// </summary>
		private void CheckShowButton()
		{
			try
			{
				if (Application.applicationStatus[0].appState.Equals("wait_approval"))
				{
					switch (Application.applicationStatus[0].appStatus.ToLower())
					{
						case "resubmit":
							Button.Text = Car4CashResources.car4cashappliactionstatus_more_document_button_text;
							break;
						case "rejected":
							Button.Text = Car4CashResources.car4cashappliactionstatus_view_details_button_text;
							break;
						case "preapproved":
							Button.Text = Car4CashResources.car4cashappliactionstatus_loan_details_button_text;
							break;
						default:
							Button.Text = Car4CashResources.homebutton;
							break;
					}
				}
				else
				{
					Button.Text = Car4CashResources.homebutton;
				}
			}
			catch (Exception error)
			{
				Helper.DebugError(this, error);
			}
		}

		/// <summary>
		/// Turns the state/status pair into the step reached and its outcome. For example, state
		/// "check_vehicle" with status "passed" gives FORTH/WAITING, any other status there gives
		/// THIRD/WAITING, and "wait_approval"/"rejected" gives SECOND/FAIL.
		/// </summary>
		private CurrentStatus GetApplyStatus()
		{
			switch (Application.applicationStatus[0].appState.ToLower())
			{
				case "new":
					return new CurrentStatus { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.WAITING };
				case "wait_approval":
					switch (Application.applicationStatus[0].appStatus.ToLower())
					{
						case "resubmit":
						case "submitdoc":
							return new CurrentStatus { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.WAITING };
						case "rejected":
						case "expired_app":
						case "expired_loan":
							return new CurrentStatus { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.FAIL };
						case "abnormal":
						case "wait_contact":
							return new CurrentStatus { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.WAITING };
						case "preapproved":
						case "approved":
							return new CurrentStatus { CurrentStep = APPLY_STEP.THIRD, CurrentApplyStatus = APPLY_STATUS.WAITING };
						default:
							return new CurrentStatus { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.FAIL };
					}
				case "check_vehicle":
					// Unlike appState, appStatus is not lowercased in this branch or the disbursed
					// one, so only exact lowercase values match.
					if (Application.applicationStatus[0].appStatus == "passed")
					{
						return new CurrentStatus { CurrentStep = APPLY_STEP.FORTH, CurrentApplyStatus = APPLY_STATUS.WAITING };
					}
					else
					{
						return new CurrentStatus { CurrentStep = APPLY_STEP.THIRD, CurrentApplyStatus = APPLY_STATUS.WAITING };
					}
				case "disbursed":
					if (Application.applicationStatus[0].appStatus == "disbursed")
					{
						return new CurrentStatus { CurrentStep = APPLY_STEP.FORTH, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
					}
					else
					{
						return new CurrentStatus { CurrentStep = APPLY_STEP.FORTH, CurrentApplyStatus = APPLY_STATUS.WAITING };
					}
			}
			// Any state not listed above is shown as the first step completed.
			return new CurrentStatus { CurrentStep = APPLY_STEP.FIRST, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
		}

		/// <summary>
		/// Returns the date of the requested step, or null for steps after the current one.
		/// </summary>
		private DateTime? GetDate(APPLY_STEP currentStep)
		{
			var status = GetApplyStatus();
			// Relies on APPLY_STEP values increasing from FIRST to FORTH.
			if (status.CurrentStep < currentStep)
			{
				return null;
			}
			else
			{
				switch (currentStep)
				{
					case APPLY_STEP.FIRST:
						return Application.applicationStatus[0].applyDate;
					case APPLY_STEP.SECOND:
						return Application.applicationStatus[0].waitApproveDate;
					case APPLY_STEP.THIRD:
						return Application.applicationStatus[0].checkVehicleDate;
					case APPLY_STEP.FORTH:
						return Application.applicationStatus[0].disburedDate;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns null for future steps and "" when the step has no status text. Otherwise it
		/// returns the localized label plus " : " and the step's status, e.g. waitApproveStatus "X"
		/// gives "&lt;label&gt; : X".
		/// </summary>
		private string GetStatusText(APPLY_STEP currentStep)
		{
			var status = GetApplyStatus();
			string statusText = Car4CashResources.car4cashappliactionstatus_status_text + " : ";

			if (status.CurrentStep < currentStep)
			{
				return null;
			}
			else
			{
				switch (currentStep)
				{
					case APPLY_STEP.FIRST:
						if (Application.applicationStatus[0].applyStatus.IsNullOrEmpty())
						{
							return "";
						}
						return statusText + Application.applicationStatus[0].applyStatus;
					case APPLY_STEP.SECOND:
						if (Application.applicationStatus[0].waitApproveStatus.IsNullOrEmpty())
						{
							return "";
						}
						return statusText + Application.applicationStatus[0].waitApproveStatus;
					case APPLY_STEP.THIRD:
						if (Application.applicationStatus[0].checkVehicleStatus.IsNullOrEmpty())
						{
							return "";
						}
						return statusText + Application.applicationStatus[0].checkVehicleStatus;
					case APPLY_STEP.FORTH:
						if (Application.applicationStatus[0].disburedStatus.IsNullOrEmpty())
						{
							return "";
						}
						return statusText + Application.applicationStatus[0].disburedStatus;
				}
			}
			return null;
		}

		/// <summary>
		/// Picks the icon state and text colour by comparing the requested step with the current
		/// one. With a current step of THIRD/WAITING, FIRST and SECOND get SUCCESS in black, THIRD
		/// gets WAITING in black, and FORTH gets IDLE in grey with no date or status text.
		/// </summary>
		private ActionModel GetAcion(APPLY_STEP currentStep)
		{
			var currentStatus = GetApplyStatus();
			var time = GetDate(currentStep);
			var action = "";
			APPLY_STATUS actionStatus;
			Color textColor;

			if (currentStep == currentStatus.CurrentStep)
			{
				actionStatus = currentStatus.CurrentApplyStatus;
				textColor = Color.Black;
			}
			else if (currentStep < currentStatus.CurrentStep)
			{
				actionStatus = APPLY_STATUS.SUCCESS;
				textColor = Color.Black;
			}
			else
			{
				actionStatus = APPLY_STATUS.IDLE;
				// Looks up a colour resource defined at application level, which must exist under
				// this key.
				textColor = (Color)Xamarin.Forms.Application.Current.Resources["PinkishGrayColor"];
			}

			var statusLabel = GetStatusText(currentStep);

			switch (currentStep)
			{
				case APPLY_STEP.FIRST:
					action = Car4CashResources.car4cashappliactionstatus_status1;
					break;
				case APPLY_STEP.SECOND:
					action = Car4CashResources.car4cashappliactionstatus_status2;
					break;
				case APPLY_STEP.THIRD:
					action = Car4CashResources.car4cashappliactionstatus_status3;
					break;
				case APPLY_STEP.FORTH:
					action = Car4CashResources.car4cashappliactionstatus_status4;
					break;
			}

			return new ActionModel
			{
				Status = currentStatus,
				Action = action,
				ActionTime = time,
				ActionCurrentStatus = statusLabel,
				ActionImageStatus = actionStatus,
				ActionColor = textColor
			};
		}

		/// <summary>
		/// GetApplyStatus is called again for every row, so all four rows reflect the same
		/// Application snapshot.
		/// </summary>
		private void CreateDataNew()
		{
			FirstAction = GetAcion(APPLY_STEP.FIRST);
			SecondAction = GetAcion(APPLY_STEP.SECOND);
			ThirdAction = GetAcion(APPLY_STEP.THIRD);
			ForthAction = GetAcion(APPLY_STEP.FORTH);
		}

		#region Event
		/*****************Event*****************/
		private async void OnButtonClicked(object sender, EventArgs e)
		{
			try
			{
				// Each branch here matches a button label set by CheckShowButton.
				if (Application.applicationStatus[0].appState.Equals("wait_approval"))
				{
					switch (Application.applicationStatus[0].appStatus.ToLower())
					{
						case "resubmit":
							// The route is set before the push so the document-photo page knows it
							// is resubmitting an existing application.
							Car4CashDraftModel.Route = Car4CashDraftModel.C4CRoute.SubmitApp;
							await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashTakePhotoDocList(false));
							break;
						case "rejected":
							await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.RedError,
								 Car4CashResources.car4cashsuccesspage_applyunsuccess_text,
								 Car4CashResources.car4cashsuccesspage_applyunsuccess_title,
								 false,
								 true,
								 Car4CashResources.homebutton,
								 false,
								 null));
							break;
						case "preapproved":
							// Uses the first pre-approval entry loaded by Loading. If that JSON
							// was absent, _preApproveDetails is null and the exception goes to the
							// catch below.
							await NavigationUtils.PushPageWithoutTabBar(this,
								new Car4CashApproveDetails(_preApproveDetails.ListPreApprove[0].approveAmount,
								_preApproveDetails.ListPreApprove[0].installmentAmount,
								_preApproveDetails.ListPreApprove[0].installmentTerms));
							break;
						default:
							// Goes to the overview and then drops this page from the stack, so
							// back navigation does not return here.
							NavigationUtils.GoToOverviewPage();
							Navigation.RemovePage(this);
							break;
					}
				}
				else if (Application.applicationStatus[0].appState.Equals("check_vehicle"))
				{
					// The check_vehicle state and every other state besides wait_approval both
					// leave for the overview, posted to the main thread.
					Device.BeginInvokeOnMainThread(() =>
					{
						NavigationUtils.GoToOverviewPage();
						Navigation.RemovePage(this);
					});
				}
				else
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						NavigationUtils.GoToOverviewPage();
						Navigation.RemovePage(this);
					});
				}
			}
			catch (Exception error)
			{
				Helper.DebugError(this, error);
				await ErrorUtils.ShowErrorDialog(this, error);
			}
		}
		#endregion

		/// <summary>
		/// Thin wrapper over Json.NET, so a malformed reply throws into the caller's catch.
		/// </summary>
		private T DeserializeObject<T>(string responseString)
		{
			return JsonConvert.DeserializeObject<T>(responseString);
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true swallows the hardware back button, so the user can leave only through
			// the action button.
			return true;
		}
	}
}
