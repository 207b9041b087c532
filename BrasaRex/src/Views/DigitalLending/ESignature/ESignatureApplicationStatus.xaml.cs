/*
 * Shows the progress of one digital lending application as three steps and lets the user dial a
 * help number. Each time the page appears, Loading checks that the service is available, then
 * fetches the application by its id and keeps the first application and the first disbursement
 * request. On the main thread, CreateDataNew then builds one ActionModel per step and
 * PostEventTagLastStatus posts analytics tags. The step each model shows, and its state, date and
 * icon, all come from the status string that GetApplyStatus maps to a current step. The page is
 * its own BindingContext, so every property setter raises a change notification for the XAML
 * bindings.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.DTO.DigitalLending;
using System.Linq;
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Views.DigitalLending.ESignature.Views;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureApplicationStatus : ContentPage
    {
        /// <summary>
        /// Number dialed by CallPhonenumber_Tapped; it starts from the _callPhonenumber default,
        /// and dashes are stripped only at dial time.
        /// </summary>
        public string CallPhonenumber
        {
            get { return _callPhonenumber; }
            set
            {
                _callPhonenumber = value;
                OnPropertyChanged("CallPhonenumber");
            }
        }

        string _textTitle;
        /// <summary>
        /// Set in Loading from the application's ProductNameDisplay; it stays null when no
        /// application was loaded.
        /// </summary>
        public string TextTitle
        {
            get { return _textTitle; }
            set
            {
                _textTitle = value;
                OnPropertyChanged("TextTitle");
            }
        }

        bool _isVisibleLine;
        /// <summary>
        /// Written only by GetAcion, and only for the step that is current: false when the first
        /// step is current, true for the second or third.
        /// </summary>
        public bool IsVisibleLine
        {
            get { return _isVisibleLine; }
            set
            {
                _isVisibleLine = value;
                OnPropertyChanged("IsVisibleLine");
            }
        }

        int _rowSpanX = 1;
        /// <summary>
        /// Starts at 1 and becomes 2 only when GetAcion builds the third step as the current one.
        /// </summary>
        public int RowSpanX
        {
            get { return _rowSpanX; }
            set
            {
                _rowSpanX = value;
                OnPropertyChanged("RowSpanX");
            }
        }

        ESignatureStatusImage.ActionModel _firstAction;
        /// <summary>
        /// The three step models are replaced together by CreateDataNew on every load, in first,
        /// second, third order.
        /// </summary>
        public ESignatureStatusImage.ActionModel FirstAction
        {
            get { return _firstAction; }
            set
            {
                _firstAction = value;
                OnPropertyChanged("FirstAction");
            }
        }

        ESignatureStatusImage.ActionModel _secondAction;
        public ESignatureStatusImage.ActionModel SecondAction
        {
            get { return _secondAction; }
            set
            {
                _secondAction = value;
                OnPropertyChanged("SecondAction");
            }
        }

        ESignatureStatusImage.ActionModel _thirdAction;
        public ESignatureStatusImage.ActionModel ThirdAction
        {
            get { return _thirdAction; }
            set
            {
                _thirdAction = value;
                OnPropertyChanged("ThirdAction");
            }
        }

        /// <summary>
        /// Parsed with int.Parse in Loading, so a non-numeric id throws there and ends in the error
        /// dialog.
        /// </summary>
        string _dglAppId;
        DGLApplicationEntity _application;
        DGLRequestDisburseEntity _requestDisburse;
        /// <summary>
        /// When true, GetApplyStatus treats the application as "new" whatever status the server
        /// returned.
        /// </summary>
        private bool _isNewApp;
        private string _callPhonenumber = "1555";

        /// <summary>
        /// Setting BindingContext to the page itself lets the XAML bind directly to the properties
        /// above; construction errors are logged rather than rethrown.
        /// </summary>
        public ESignatureApplicationStatus(string dglAppId, bool isNewApp = false)
        {
            try
            {
                _dglAppId = dglAppId;
                _isNewApp = isNewApp;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs on every appearance, so the data is fetched again each time the user comes back to
        /// this page; Task.Run lets OnAppearing return without waiting for Loading.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                this.Title = "StatusTracking";
                IFinHelper.TagPostPageView(this);
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the on-screen back button is the
        /// only way to leave this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// The full-screen waiting sign covers the page while the pop animation runs and is removed
        /// once the await completes.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PopPage(this);
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void CallPhonenumber_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Dashes are removed before dialing, so a value such as "02-123" is dialed as
                // "02123".
                DependencyService.Get<IPhoneCall>().MakeCall(CallPhonenumber.Replace("-", string.Empty));
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs off the UI thread. It stops at the first failed service call: it hides the waiting
        /// sign, shows the matching alert and returns before any step model is built.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                ResultEntity rsServiceAvai = await PrinoMex.Current.Connection.DGLLoan_ServiceAvailable();
                if (rsServiceAvai.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await IFinHelper.ShowServiceAvailableDisplayAlert(this, rsServiceAvai);
                    return;
                }

                // Uses the numeric application id; any throw here or below goes to the outer
                // catch, which hides the sign and shows a generic error dialog.
                var dglApplicationList = await PrinoMex.Current.Connection.IFinListUserApplication(int.Parse(_dglAppId));
                if (dglApplicationList.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await IFinHelper.ShowErrorDisplayAlert(this, dglApplicationList);
                    return;
                }

                // First throws when the Application list is empty, which also ends in the outer
                // catch; a missing disbursement request leaves _requestDisburse null instead.
                _application = dglApplicationList?.Application?.First();
                _requestDisburse = dglApplicationList.RequestDisburse?.FirstOrDefault();
                // The same entity object is shared through RegisterStatusDetailModel.Current, and
                // PostEventTagLastStatus reads its status from there.
                RegisterStatusDetailModel.Current.ApplicationCurrent = _application;
                TextTitle = _application?.ProductNameDisplay;

                // Building the models sets bound properties, so it runs on the main thread. The
                // waiting sign is removed and BindingContext reassigned even when building or
                // tagging fails, so the page never stays blocked.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        CreateDataNew();
                        PostEventTagLastStatus();
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }

                    FullWaitingSign.RemoveWaitingSign(this);
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Posts two events under the same name: first the raw trimmed, lower-cased status, then a
        /// flow label mapped from it. For example, "Approved" posts "approved" and then "Approve".
        /// Statuses not listed fall back to "DocumentReviewing", as "new" and "pending" do.
        /// </summary>
        private void PostEventTagLastStatus()
        {
            try
            {
                string appStatus = Helper.Trim(RegisterStatusDetailModel.Current.ApplicationCurrent.AppStatus).ToLower();
                IFinHelper.TagPostEvent("iFinApplicationStatusFlow", appStatus);

                // This runs after CreateDataNew, and GetApplyStatus has already trimmed
                // _application.AppStatus in place, so the switch sees the trimmed value.
                switch (_application?.AppStatus.ToLower())
                {
                    case "new":
                        IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentReviewing");
                        break;
                    case "undecision":
                        IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentSigning");
                        break;
                    case "canceled":
                        IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentNotComplete");
                        break;
                    case "rejected":
                        IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "NotApprove");
                        break;
                    case "approved":
                        IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "Approve");
                        break;
                    case "pending": //Chờ xem xét
                        IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentReviewing");
                        break;
                    case "funded": //Hoàn thành (Chờ duyệt chi)
                        IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "TransferSuccess");
                        break;
                    default:
                        IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentReviewing");
                        break;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Maps the status to a current step and its state: new to first/success, undecision,
        /// approved and pending to second/waiting, canceled to second/fail, rejected to third/fail,
        /// funded to third/success, and anything else to first/success. It also trims AppStatus in
        /// place on the shared entity, which later readers see.
        /// </summary>
        private ESignatureStatusImage.CurrentStatus GetApplyStatus()
        {
            if (_application != null) _application.AppStatus = Helper.Trim(_application?.AppStatus);
            ESignatureStatusImage.CurrentStatus currentStatus;
            var status = _isNewApp ? "new" : _application?.AppStatus.ToLower();
            switch (status)
            {
                case "new":
                    currentStatus = new ESignatureStatusImage.CurrentStatus()
                    {
                        CurrentStep = ESignatureStatusImage.APPLY_STEP.FIRST,
                        CurrentApplyStatus = ESignatureStatusImage.APPLY_STATUS.SUCCESS,
                    };
                    break;
                case "undecision":
                    currentStatus = new ESignatureStatusImage.CurrentStatus()
                    {
                        CurrentStep = ESignatureStatusImage.APPLY_STEP.SECOND,
                        CurrentApplyStatus = ESignatureStatusImage.APPLY_STATUS.WAITING,
                        IsButtonVisibleOfRequireDoc = _application?.IsRequireDoc ?? false,
                    };
                    break;
                case "approved":
                    currentStatus = new ESignatureStatusImage.CurrentStatus()
                    {
                        CurrentStep = ESignatureStatusImage.APPLY_STEP.SECOND,
                        CurrentApplyStatus = ESignatureStatusImage.APPLY_STATUS.WAITING,
                        IsButtonVisibleOfConfirmAmount = !_application.IsSignedDocument,
                    };
                    break;
                case "pending":
                    currentStatus = new ESignatureStatusImage.CurrentStatus()
                    {
                        CurrentStep = ESignatureStatusImage.APPLY_STEP.SECOND,
                        CurrentApplyStatus = ESignatureStatusImage.APPLY_STATUS.WAITING,
                    };
                    break;
                case "canceled":
                    currentStatus = new ESignatureStatusImage.CurrentStatus()
                    {
                        CurrentStep = ESignatureStatusImage.APPLY_STEP.SECOND,
                        CurrentApplyStatus = ESignatureStatusImage.APPLY_STATUS.FAIL,
                    };
                    break;
                case "rejected":
                    currentStatus = new ESignatureStatusImage.CurrentStatus()
                    {
                        CurrentStep = ESignatureStatusImage.APPLY_STEP.THIRD,
                        CurrentApplyStatus = ESignatureStatusImage.APPLY_STATUS.FAIL,
                    };
                    break;
                case "funded":
                    currentStatus = new ESignatureStatusImage.CurrentStatus()
                    {
                        CurrentStep = ESignatureStatusImage.APPLY_STEP.THIRD,
                        CurrentApplyStatus = ESignatureStatusImage.APPLY_STATUS.SUCCESS,
                    };
                    break;
                default:
                    currentStatus = new ESignatureStatusImage.CurrentStatus()
                    {
                        CurrentStep = ESignatureStatusImage.APPLY_STEP.FIRST,
                        CurrentApplyStatus = ESignatureStatusImage.APPLY_STATUS.SUCCESS,
                    };
                    break;
            }

            return currentStatus;
        }

        /// <summary>
        /// Picks the step's date with fallbacks: second uses ApprovedDate or else DecisionDate,
        /// third uses FundedDate or else ApprovedDate. A missing date for a step at or before the
        /// current step is filled with the current time.
        /// </summary>
        private DateTime? GetDate(ESignatureStatusImage.APPLY_STEP currentStep)
        {
            DateTime? date = null;

            ESignatureStatusImage.CurrentStatus currentStatus = GetApplyStatus();

            switch (currentStep)
            {
                case ESignatureStatusImage.APPLY_STEP.FIRST:
                    date = _application?.ApplyDate;
                    break;
                case ESignatureStatusImage.APPLY_STEP.SECOND:
                    date = _application?.ApprovedDate == null ? _application?.DecisionDate : _application?.ApprovedDate;
                    break;
                case ESignatureStatusImage.APPLY_STEP.THIRD:
                    date = _application?.FundedDate == null ? _application?.ApprovedDate : _application?.FundedDate;
                    break;
                default:
                    date = DateTime.Now;
                    break;
            }

            // Example: with current step second and both ApprovedDate and DecisionDate null, the
            // second step gets DateTime.Now, while the third (3 > 2) stays null.
            if (!date.HasValue && (int)currentStep <= (int)currentStatus.CurrentStep)
                date = DateTime.Now;

            return date;
        }

        /// <summary>
        /// Classifies the step against the current one: the current step takes the mapped state and
        /// the AppStatusDescTH text, earlier steps show success, and later steps show idle with no
        /// date. For example, when "pending" is current at step two, step one is success, step two
        /// is waiting and step three is idle.
        /// </summary>
        private ESignatureStatusImage.ActionModel GetAcion(ESignatureStatusImage.APPLY_STEP currentStep)
        {
            ESignatureStatusImage.CurrentStatus currentStatus = GetApplyStatus();

            var date = GetDate(currentStep);

            ESignatureStatusImage.APPLY_STATUS status;
            string actionCurrentStatus = "";
            bool isCurrentStep = currentStep == currentStatus.CurrentStep;
            if (isCurrentStep)
            {
                status = currentStatus.CurrentApplyStatus;
                actionCurrentStatus = _application?.AppStatusDescTH;
            }
            else if ((int)currentStep < (int)currentStatus.CurrentStep)
            {
                status = ESignatureStatusImage.APPLY_STATUS.SUCCESS;
            }
            else
            {
                status = ESignatureStatusImage.APPLY_STATUS.IDLE;
                // Clears any date GetDate returned, so steps that have not been reached never show
                // a time.
                date = null;
            }

            string textAction = "";
            ImageSource iconSource = null;
            switch (currentStep)
            {
                case ESignatureStatusImage.APPLY_STEP.FIRST:
                    textAction = IFinResources.esig_application_status_tracking_label_header_s1;
                    // The "_selected" suffix switches to the highlighted icon, but only for the
                    // current step.
                    iconSource = ImageSource.FromResource($"BrasaRex.Images.DigitalLending.ESignature.StatusTracking.symbols_sending_doc{(isCurrentStep ? "_selected" : "")}.png");
                    // Only the current step's call changes the shared line and row-span
                    // properties, and exactly one of the three steps is current, so the order of
                    // calls in CreateDataNew does not change the result.
                    if (isCurrentStep)
                    {
                        IsVisibleLine = false;
                        RowSpanX = 1;
                    }
                    break;
                case ESignatureStatusImage.APPLY_STEP.SECOND:
                    textAction = IFinResources.esig_application_status_tracking_label_header_s2;
                    iconSource = ImageSource.FromResource($"BrasaRex.Images.DigitalLending.ESignature.StatusTracking.symbols_progress{(isCurrentStep ? "_selected" : "")}.png");
                    if (isCurrentStep)
                    {
                        IsVisibleLine = true;
                        RowSpanX = 1;
                    }
                    break;
                case ESignatureStatusImage.APPLY_STEP.THIRD:
                    textAction = IFinResources.esig_application_status_tracking_label_header_s3;
                    iconSource = ImageSource.FromResource($"BrasaRex.Images.DigitalLending.ESignature.StatusTracking.symbols_approve{(isCurrentStep ? "_selected" : "")}.png");
                    if (isCurrentStep)
                    {
                        IsVisibleLine = true;
                        RowSpanX = 2;
                    }
                    break;
                default:
                    break;
            };

            // Each model carries the page and both entities along with the display values, so the
            // step views can act on the application directly.
            return new ESignatureStatusImage.ActionModel()
            {
                IsCurrentStep = isCurrentStep,
                IconSource = iconSource,
                Status = currentStatus,
                Action = textAction,
                ActionTime = date,
                ActionCurrentStatus = actionCurrentStatus,
                ActionImageStatus = status,
                PageX = this,
                DglApplication = _application,
                DglRequestDisburse = _requestDisburse,
            };
        }

        /// <summary>
        /// Each GetAcion call recomputes the status twice, directly and through GetDate; this only
        /// repeats the same trim and mapping, so the three models stay consistent.
        /// </summary>
        private void CreateDataNew()
        {
            FirstAction = GetAcion(ESignatureStatusImage.APPLY_STEP.FIRST);
            SecondAction = GetAcion(ESignatureStatusImage.APPLY_STEP.SECOND);
            ThirdAction = GetAcion(ESignatureStatusImage.APPLY_STEP.THIRD);
        }
    }
}
