/*
 * Shows a digital lending application's progress as four steps, plus an optional action button.
 * The constructor stores the application passed in and binds the page to itself. Each time the
 * page appears, Loading runs on a background task: it refetches the application by its id and
 * updates its alert status, then CheckShowButton and CreateDataNew refresh the bound properties on
 * the main thread. GetApplyStatus maps the status text to a current step and a result, which
 * GetDate and GetAcion use to build each step's date, label and image state. OnButtonClicked reads
 * the state chosen by CheckShowButton to pick the page to push; _applyType 1 selects the personal
 * loan statuses and texts, and any other value selects the other set.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.PersonalLoan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductStatusPage : ContentPage
    {
        /// <summary>
        /// Backing field for the first of four step models. Each step setter raises
        /// OnPropertyChanged, and BindingContext is the page itself, so the view refreshes whenever
        /// CreateDataNew assigns new models.
        /// </summary>
        ActionModel _firstAction;
        public ActionModel FirstAction
        {
            get { return _firstAction; }
            set { _firstAction = value; OnPropertyChanged(nameof(FirstAction)); }
        }
        ActionModel _secondAction;
        public ActionModel SecondAction
        {
            get { return _secondAction; }
            set { _secondAction = value; OnPropertyChanged(nameof(SecondAction)); }
        }
        ActionModel _thirdAction;
        public ActionModel ThirdAction
        {
            get { return _thirdAction; }
            set { _thirdAction = value; OnPropertyChanged(nameof(ThirdAction)); }
        }
        ActionModel _forthAction;
        public ActionModel ForthAction
        {
            get { return _forthAction; }
            set { _forthAction = value; OnPropertyChanged(nameof(ForthAction)); }
        }
        /// <summary>
        /// Set only by CheckShowButton. It is set only when the status matches one of that method's
        /// two branches, so otherwise it keeps its earlier value.
        /// </summary>
        string _buttonText;
        public string ButtonText
        {
            get { return _buttonText; }
            set { _buttonText = value; OnPropertyChanged(nameof(ButtonText)); }
        }
        /// <summary>
        /// Computed on its own by CheckShowButton, so the button can be hidden while ButtonText and
        /// _buttonState still hold a choice.
        /// </summary>
        bool _isButtonVisible;
        public bool IsButtonVisible
        {
            get { return _isButtonVisible; }
            set { _isButtonVisible = value; OnPropertyChanged(nameof(IsButtonVisible)); }
        }
        string _textTitle;
        public string TextTitle
        {
            get { return _textTitle; }
            set { _textTitle = value; OnPropertyChanged(nameof(TextTitle)); }
        }

        /// <summary>
        /// Stays NONE until CheckShowButton matches a status, and then OnButtonClicked's switch has
        /// no case for it, so a click does nothing. CheckShowButton never sets it back to NONE, so
        /// it keeps the last matched value across reloads.
        /// </summary>
        BUTTON_STATE _buttonState = BUTTON_STATE.NONE;
        enum BUTTON_STATE
        {
            NONE,
            REQUESTDOCUMENT,
            APPROVED
        }
        /// <summary>
        /// Replaced by the refetched entity on each successful reload in Loading.
        /// </summary>
        DGLApplicationEntity _application;
        /// <summary>
        /// Read once from the constructor's argument and never refreshed by Loading. A value of 1
        /// picks the personal loan branches throughout the page.
        /// </summary>
        int _applyType = 0;
        bool _isShowAllSignGuide = false;

        /// <summary>
        /// Sets TextTitle before InitializeComponent. Any failure is logged and shown in a dialog,
        /// and that call is not awaited because a constructor cannot await.
        /// </summary>
        public ProductStatusPage(DGLApplicationEntity application)
        {
            try
            {
                _application = application;
                _applyType = application.ApplyType;
                _isShowAllSignGuide = application.PickupAtBranch;
                TextTitle = _application.ProductNameDisplay;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (System.Exception e)
            {
                Helper.DebugError(this, e);
                ErrorUtils.ShowErrorDialog(this, e);
            }
        }

        /// <summary>
        /// Refreshes the application from the server and rebuilds the page state. It is started by
        /// OnAppearing on a thread-pool task, so it may run off the UI thread.
        /// </summary>
        async Task Loading()
        {
            try
            {
                // Shown before the first awaited call; the finally block removes it on success and
                // on any exception.
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                // int.Parse throws FormatException for a non-numeric DGLAppId, and the catch below
                // reports it.
                var list = await PrinoMex.Current.Connection.ListUserApplication(int.Parse(_application.DGLAppId));
                // On an error response the previous _application is kept. First() throws
                // InvalidOperationException if the returned list is empty, and that is reported
                // through the catch.
                if (!list.IsError())
                {
                    _application = list.Application.First();
                    // Publishes the refreshed entity through the shared
                    // RegisterStatusDetailModel.Current for other code to read.
                    RegisterStatusDetailModel.Current.ApplicationCurrent = _application;
                }
                // Runs even when the list call reported an error, using the id of whichever
                // application is current.
                await PrinoMex.Current.Connection.UpdateAlertStatus(int.Parse(_application.DGLAppId));
                // The bound properties are assigned on the main thread because Loading itself runs
                // on a background task.
                Device.BeginInvokeOnMainThread(() => {
                    CheckShowButton();
                    CreateDataNew();
                    BindingContext = this;
                });
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
                await ErrorUtils.ShowErrorDialog(this, e);
            }
            finally
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Task.Run is not awaited, so OnAppearing returns at once. Exceptions inside Loading are
        /// handled there; this catch covers only base.OnAppearing and scheduling the task.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                Task.Run(Loading);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Chooses the button text and state from the normalized status without regard to
        /// IsRequireDoc or IsSignedDocument, which only affect visibility. For example, with
        /// _applyType 2 and AppStatus "Pre-Approved" with the document signed, the status
        /// normalizes to "pre-approved", IsButtonVisible becomes false, and _buttonState still
        /// becomes APPROVED.
        /// </summary>
        void CheckShowButton()
        {
            if (_applyType == 1)
            {
                // && binds tighter than ||, so the document button needs IsRequireDoc plus
                // "undecision", while the sign button needs only "approved" and not yet signed.
                // This check strips spaces from AppStatus as the checks below do, so a status like
                // "un decision" also shows the button.
                IsButtonVisible = ((_application.IsRequireDoc ?? false) && (_application.AppStatus.ToLower().Replace(" ", "") == "undecision")
                                  || ((_application.AppStatus.ToLower().Replace(" ", "") == "approved") && !_application.IsSignedDocument));
                // "undecision" maps to the document request and "approved" to signing; any other
                // status leaves ButtonText and _buttonState unchanged.
                if (_application.AppStatus.ToLower().Replace(" ", "") == "undecision")
                {
                    ButtonText = DigitalLendingResources.btn_register_loan_status_request_document;
                    _buttonState = BUTTON_STATE.REQUESTDOCUMENT;
                }
                else if (_application.AppStatus.ToLower().Replace(" ", "") == "approved")
                {
                    ButtonText = DigitalLendingResources.btn_register_loan_status_request_sign;
                    _buttonState = BUTTON_STATE.APPROVED;
                }
            }
            else
            {
                // Same grouping as the personal loan rule: "pending" counts only when documents
                // are required, and "pre-approved" counts only while the document is unsigned.
                // Spaces are stripped here as they are below, so "pre approved" also shows the
                // button.
                IsButtonVisible = ((_application.IsRequireDoc ?? false) && (_application.AppStatus.ToLower().Replace(" ", "") == "pending")
                                  || ((_application.AppStatus.ToLower().Replace(" ", "") == "pre-approved") && !_application.IsSignedDocument));
                if (_application.AppStatus.ToLower().Replace(" ", "") == "pending")
                {
                    ButtonText = DigitalLendingResources.btn_register_creditcard_status_request_document;
                    _buttonState = BUTTON_STATE.REQUESTDOCUMENT;
                }
                else if (_application.AppStatus.ToLower().Replace(" ", "") == "pre-approved")
                {
                    ButtonText = DigitalLendingResources.btn_register_creditcard_status_request_sign;
                    _buttonState = BUTTON_STATE.APPROVED;
                }
            }
        }

        /// <summary>
        /// Normalizes AppStatus by lowercasing it and removing spaces, so "Un Decision" matches
        /// "undecision". The same word can mean different steps per type: "pending" is step three
        /// for _applyType 1 but step two otherwise, and "approved" is step three for type 1 but
        /// step four otherwise. An unknown status falls back to the first step with SUCCESS.
        /// </summary>
        private CurrentStatus GetApplyStatus(DGLApplicationEntity application)
        {
            if (_applyType == 1)
            {
                switch (application.AppStatus.ToLower().Replace(" ", ""))
                {
                    case "new":
                        return new CurrentStatus()
                        {
                            CurrentStep = APPLY_STEP.FIRST,
                            CurrentApplyStatus = APPLY_STATUS.SUCCESS
                        };
                    // Both "canceled" and "rejected" stop at step two with FAIL, so later steps
                    // show IDLE in GetAcion.
                    case "undecision":
                        return new CurrentStatus()
                        {
                            CurrentStep = APPLY_STEP.SECOND,
                            CurrentApplyStatus = APPLY_STATUS.WAITING
                        };
                    case "canceled":
                        return new CurrentStatus()
                        {
                            CurrentStep = APPLY_STEP.SECOND,
                            CurrentApplyStatus = APPLY_STATUS.FAIL
                        };
                    case "rejected":
                        return new CurrentStatus()
                        {
                            CurrentStep = APPLY_STEP.SECOND,
                            CurrentApplyStatus = APPLY_STATUS.FAIL
                        };
                    case "approved":
                        return new CurrentStatus()
                        {
                            CurrentStep = APPLY_STEP.THIRD,
                            CurrentApplyStatus = APPLY_STATUS.WAITING
                        };
                    case "pending":
                        return new CurrentStatus()
                        {
                            CurrentStep = APPLY_STEP.THIRD,
                            CurrentApplyStatus = APPLY_STATUS.WAITING
                        };
                    case "funded":
                        return new CurrentStatus()
                        {
                            CurrentStep = APPLY_STEP.FORTH,
                            CurrentApplyStatus = APPLY_STATUS.SUCCESS
                        };
                    default:
                        return new CurrentStatus()
                        {
                            CurrentStep = APPLY_STEP.FIRST,
                            CurrentApplyStatus = APPLY_STATUS.SUCCESS
                        };
                }
            }
            // Reached for any _applyType other than 1; here "activated", "approved" and
            // "pickupcard" all mark the fourth step as done.
            switch (application.AppStatus.ToLower().Replace(" ", ""))
            {
                case "new":
                    return new CurrentStatus()
                    {
                        CurrentStep = APPLY_STEP.FIRST,
                        CurrentApplyStatus = APPLY_STATUS.SUCCESS
                    };
                case "pending":
                    return new CurrentStatus()
                    {
                        CurrentStep = APPLY_STEP.SECOND,
                        CurrentApplyStatus = APPLY_STATUS.WAITING
                    };
                case "rejected":
                    return new CurrentStatus()
                    {
                        CurrentStep = APPLY_STEP.SECOND,
                        CurrentApplyStatus = APPLY_STATUS.FAIL
                    };
                case "canceled":
                    return new CurrentStatus()
                    {
                        CurrentStep = APPLY_STEP.SECOND,
                        CurrentApplyStatus = APPLY_STATUS.FAIL
                    };
                case "pre-approved":
                    return new CurrentStatus()
                    {
                        CurrentStep = APPLY_STEP.THIRD,
                        CurrentApplyStatus = APPLY_STATUS.WAITING
                    };
                case "activated":
                    return new CurrentStatus()
                    {
                        CurrentStep = APPLY_STEP.FORTH,
                        CurrentApplyStatus = APPLY_STATUS.SUCCESS
                    };
                case "approved":
                    return new CurrentStatus()
                    {
                        CurrentStep = APPLY_STEP.FORTH,
                        CurrentApplyStatus = APPLY_STATUS.SUCCESS
                    };
                case "pickupcard":
                    return new CurrentStatus()
                    {
                        CurrentStep = APPLY_STEP.FORTH,
                        CurrentApplyStatus = APPLY_STATUS.SUCCESS
                    };
                default:
                    return new CurrentStatus()
                    {
                        CurrentStep = APPLY_STEP.FIRST,
                        CurrentApplyStatus = APPLY_STATUS.SUCCESS
                    };
            }
        }

        /// <summary>
        /// Returns a date only for steps at or before the current one, comparing steps by their
        /// enum order. Example: _applyType 1 with status "approved" gives step THIRD, so FORTH
        /// returns null, while SECOND returns DecisionDate, which may itself be null.
        /// </summary>
        private DateTime? GetDate(DGLApplicationEntity application, APPLY_STEP currentStep)
        {
            var currentStatus = GetApplyStatus(application);
            if (currentStatus.CurrentStep < currentStep)
                return null;
            switch (currentStep)
            {
                case APPLY_STEP.FIRST: return application.ApplyDate;
                case APPLY_STEP.SECOND: return application.DecisionDate;
                case APPLY_STEP.THIRD: return application.ApprovedDate;
                case APPLY_STEP.FORTH: return application.FundedDate;
                default: return null;
            }
        }

        /// <summary>
        /// The image state is the mapped result for the current step, SUCCESS for earlier steps and
        /// IDLE for later ones. Example: "rejected" gives SECOND with FAIL, so FIRST gets SUCCESS,
        /// SECOND gets FAIL, and THIRD and FORTH get IDLE. GetApplyStatus runs here and again
        /// inside GetDate, which gives the same result because both read the same application.
        /// </summary>
        private ActionModel GetAcion(DGLApplicationEntity application, APPLY_STEP currentStep)
        {
            var currentStatus = GetApplyStatus(application);
            var date = GetDate(application, currentStep);
            APPLY_STATUS applyStatus;
            string ActionCurrentStatus = "";
            if (currentStep == currentStatus.CurrentStep)
                applyStatus = currentStatus.CurrentApplyStatus;
            else if (currentStep < currentStatus.CurrentStep)
                applyStatus = APPLY_STATUS.SUCCESS;
            else
                applyStatus = APPLY_STATUS.IDLE;
            string action = "";
            switch (currentStep)
            {
                case APPLY_STEP.FIRST:
                    if (_applyType == 1)
                    {
                        action = DigitalLendingResources.digital_lending_status_apply_ploan;
                    }
                    else
                    {
                        action = DigitalLendingResources.digital_lending_status_apply;
                    }
                    break;
                case APPLY_STEP.SECOND:
                    if (_applyType == 1)
                    {
                        action = DigitalLendingResources.digital_lending_status_decision_ploan;
                    }
                    else
                    {
                        action = DigitalLendingResources.digital_lending_status_decision;
                    }
                    // Only the decision step shows the status description, and only once that step
                    // has been reached.
                    if (currentStep <= currentStatus.CurrentStep)
                        ActionCurrentStatus = application.AppStatusDescDisplay;
                    break;
                case APPLY_STEP.THIRD:
                    if (_applyType == 1)
                    {
                        action = DigitalLendingResources.digital_lending_status_approved_ploan;
                    }
                    else
                    {
                        action = DigitalLendingResources.digital_lending_status_approved;
                    }
                    break;
                case APPLY_STEP.FORTH:
                    if (_applyType == 1)
                    {
                        action = DigitalLendingResources.digital_lending_status_funded;
                    }
                    else
                    {
                        action = DigitalLendingResources.digital_lending_status_sent;
                    }
                    break;
            }
            // Status holds the overall current status, the same for all four models; only the
            // date, label, description and image state differ per step.
            return new ActionModel()
            {
                Status = currentStatus,
                Action = action,
                ActionTime = date,
                ActionCurrentStatus = ActionCurrentStatus,
                ActionImageStatus = applyStatus
            };
        }

        /// <summary>
        /// Uses _application as it stands, so it runs after Loading has swapped in the refreshed
        /// entity.
        /// </summary>
        void CreateDataNew()
        {
            FirstAction = GetAcion(_application, APPLY_STEP.FIRST);
            SecondAction = GetAcion(_application, APPLY_STEP.SECOND);
            ThirdAction = GetAcion(_application, APPLY_STEP.THIRD);
            ForthAction = GetAcion(_application, APPLY_STEP.FORTH);
        }

        /// <summary>
        /// Acts on _buttonState rather than on IsButtonVisible. Any exception from a navigation
        /// push is logged and shown in a dialog.
        /// </summary>
        async void OnButtonClicked(object sender, EventArgs e)
        {
            try
            {
                switch (_buttonState)
                {
                    case BUTTON_STATE.REQUESTDOCUMENT:
                        // A document request needs both an SMFDocReqId and at least one document
                        // in DocumentList; if either is missing, an alert is shown and nothing is
                        // pushed.
                        if (string.IsNullOrEmpty(_application.SMFDocReqId))
                        {
                            await DisplayAlert("", DigitalLendingResources.status_errer_message_dont_have_docrequest_id, StringResources.error_button_ok);
                            return;
                        }
                        if (_application.DocumentList == null || _application.DocumentList.Document == null || _application.DocumentList.Document.Count == 0)
                        {
                            await DisplayAlert("", DigitalLendingResources.status_errer_message_dont_have + " document list " + DigitalLendingResources.status_errer_message_wrong, StringResources.error_button_ok);
                            return;
                        }
                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterRequestDocumentPage(_application, null, null, null));
                        break;

                    case BUTTON_STATE.APPROVED:
                        // ApplyType 2 opens the sign guidance page with the branch pickup flag and
                        // branch link; every other type opens the signing wait page with the whole
                        // application.
                        if (_applyType == 2)
                            await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterSignGuidancePage(_isShowAllSignGuide, _application.LinkBranch, _application.ZENVARORefID));
                        else
                            await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfApplicationSignWaittingInfoPage(_application));
                        break;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
