/*
 * Shows one lending application's progress as a four-step timeline with an optional action button.
 * The constructor stores the application and its apply type. Each time the page appears, it posts
 * a page view and runs Loading on a background task. Loading refetches the application by its
 * DGLAppId and, on success, replaces both the local copy and
 * RegisterStatusDetailModel.Current.ApplicationCurrent. It then returns to the main thread to set
 * the button, build the four step bindings and post analytics tags. Status strings are mapped to a
 * step and state through separate tables for apply type 1 and for every other type, and a click
 * acts on the state that CheckShowButton chose.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using System.Linq;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.DigitalLending;
using System.Threading.Tasks;
using BrasaRex.Views.DigitalLending.IFin.Sign;
using BrasaRex.Views.DigitalLending.PersonalLoan;
using BrasaRex.Services;
using BrasaRex.Resources;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinApplicationStatusPage : ContentPage
    {
        /// <summary>
        /// The four step fields are reassigned together by CreateDataNew. Each setter raises
        /// OnPropertyChanged so that XAML bound to this page (BindingContext = this) redraws that
        /// step.
        /// </summary>
        private ActionModel _firstAction;
        public ActionModel FirstAction
        {
            get => _firstAction;
            set
            {
                _firstAction = value;
                OnPropertyChanged(nameof(FirstAction));
            }
        }
        private ActionModel _secondAction;
        public ActionModel SecondAction
        {
            get => _secondAction;
            set
            {
                _secondAction = value;
                OnPropertyChanged(nameof(SecondAction));
            }
        }
        private ActionModel _thirdAction;
        public ActionModel ThirdAction
        {
            get => _thirdAction;
            set
            {
                _thirdAction = value;
                OnPropertyChanged(nameof(ThirdAction));
            }
        }
        private ActionModel _forthAction;
        public ActionModel ForthAction
        {
            get => _forthAction;
            set
            {
                _forthAction = value;
                OnPropertyChanged(nameof(ForthAction));
            }
        }
        /// <summary>
        /// ButtonText is set only by CheckShowButton, and only for the "undecision" and "approved"
        /// statuses of apply type 1. For any other status it keeps its earlier value.
        /// </summary>
        private string _buttonText;
        public string ButtonText
        {
            get => _buttonText;
            set
            {
                _buttonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }
        /// <summary>
        /// IsButtonVisible is also set only for apply type 1, so for any other type it keeps its
        /// default of false and the button stays hidden.
        /// </summary>
        private bool _isButtonVisible;
        public bool IsButtonVisible
        {
            get => _isButtonVisible;
            set
            {
                _isButtonVisible = value;
                OnPropertyChanged(nameof(IsButtonVisible));
            }
        }
        private string _textTitle;
        public string TextTitle
        {
            get => _textTitle;
            set
            {
                _textTitle = value;
                OnPropertyChanged(nameof(TextTitle));
            }
        }
        /// <summary>
        /// Starts as NONE (0) and changes only in CheckShowButton. OnButtonClicked does nothing
        /// while it is NONE.
        /// </summary>
        private BUTTON_STATE _buttonState;
        private DGLApplicationEntity _application;
        /// <summary>
        /// Read once in the constructor. A reloaded application does not update it, so the status
        /// table chosen at construction stays in use for the life of the page.
        /// </summary>
        private int _applyType;
        private bool _isShowAllSignGuide;

        public IFinApplicationStatusPage(DGLApplicationEntity application)
        {
            try
            {
                // A null application throws at the ApplyType access; the catch below logs it and
                // shows the error dialog. TextTitle is set before InitializeComponent and
                // BindingContext is set last, so the title binding resolves once the context is
                // attached.
                _application = application;
                _applyType = application.ApplyType;
                _isShowAllSignGuide = application.PickupAtBranch;
                TextTitle = _application.ProductNameDisplay;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
                ErrorUtils.ShowErrorDialog(this, e);
            }
        }
        /// <summary>
        /// Started through Task.Run, so it begins off the UI thread. All binding updates are pushed
        /// to the main thread with BeginInvokeOnMainThread.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                // int.Parse throws if DGLAppId is not numeric, and First() throws on an empty
                // list; the outer catch handles both. On an error response the page keeps its
                // existing _application and still renders from it.
                DGLApplicationList listResponse = await SAL.PrinoMex.Current.Connection.IFinListUserApplication(int.Parse(_application.DGLAppId));
                if (!listResponse.IsError())
                {
                    _application = listResponse.Application.First();
                    RegisterStatusDetailModel.Current.ApplicationCurrent = _application;
                }
                // An exception in the three steps is only logged, so the lines after the inner
                // catch still run and the waiting sign is always removed. The order matters:
                // CheckShowButton trims AppStatus in place before the later steps read it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        CheckShowButton();
                        CreateDataNew();
                        PostEventTagLastStatus();
                    }
                    catch (Exception e)
                    {
                        Helper.DebugError(this, e);
                    }

                    // Reassigning the context makes every binding re-read the properties that were
                    // just computed.
                    BindingContext = this;
                    BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception e)
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, e);
                await ErrorUtils.ShowErrorDialog(this, e);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Runs on every appearance, including a return from a pushed document or signing
                // page, so the status is refetched each time the page comes back into view.
                SAL.PrinoMex.Current.PostPageView("iFinApplicationStatusFlow", "ApplyIFin");
                // Not awaited: Loading catches its own exceptions, so this catch only covers the
                // synchronous part.
                Task.Run(Loading);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Posts two tags: the trimmed, lowercased raw status, then a stage label. The raw tag
        /// reads the shared model, which is the same object as _application only after a successful
        /// reload.
        /// </summary>
        private void PostEventTagLastStatus()
        {
            try
            {
                string VALUE = Helper.Trim(RegisterStatusDetailModel.Current.ApplicationCurrent.AppStatus).ToLower();
                Views.DigitalLending.IFin.IFinHelper.TagPostEvent("iFinApplicationStatusFlow", VALUE);
                // The switch ignores apply type. "new", "pending" and any unmatched status, such
                // as "pre-approved" or "activated", all post "DocumentReviewing".
                switch (_application.AppStatus.ToLower())
                {
                    case "new":
                        Views.DigitalLending.IFin.IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentReviewing");
                        break;
                    case "undecision":
                        Views.DigitalLending.IFin.IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentSigning");
                        break;
                    case "canceled":
                        Views.DigitalLending.IFin.IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentNotComplete");
                        break;
                    case "rejected":
                        Views.DigitalLending.IFin.IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "NotApprove");
                        break;
                    case "approved":
                        Views.DigitalLending.IFin.IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "Approve");
                        break;
                    case "pending":
                        Views.DigitalLending.IFin.IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentReviewing");
                        break;
                    case "funded":
                        Views.DigitalLending.IFin.IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "TransferSuccess");
                        break;
                    default:
                        Views.DigitalLending.IFin.IFinHelper.TagPostEvent("iFinApplicationStatusFlow", "DocumentReviewing");
                        break;
                }
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }
        /// <summary>
        /// Trims AppStatus on the entity itself, a side effect that GetApplyStatus and
        /// PostEventTagLastStatus later rely on.
        /// </summary>
        private void CheckShowButton()
        {
            _application.AppStatus = Helper.Trim(_application.AppStatus);
            if (_applyType == 1)
            {
                // && binds tighter than ||, so the button shows for (IsRequireDoc and
                // "undecision") or for ("approved" and not IsSignedDocument). Example:
                // "undecision" with IsRequireDoc null gives false, so the button is hidden, yet
                // the branch below still sets REQUESTDOCUMENT.
                IsButtonVisible = _application.IsRequireDoc.GetValueOrDefault() &&
                    "undecision".Equals(_application.AppStatus, StringComparison.OrdinalIgnoreCase)
                    || "approved".Equals(_application.AppStatus, StringComparison.OrdinalIgnoreCase) && !_application.IsSignedDocument;
                if ("undecision".Equals(_application.AppStatus, StringComparison.OrdinalIgnoreCase))
                {
                    ButtonText = IFinResources.appstatuspage_btn_register_loan_status_request_document;
                    _buttonState = BUTTON_STATE.REQUESTDOCUMENT;
                }
                else if ("approved".Equals(_application.AppStatus, StringComparison.OrdinalIgnoreCase))
                {
                    ButtonText = IFinResources.appstatuspage_btn_register_loan_status_request_sign;
                    _buttonState = BUTTON_STATE.APPROVED;
                }
            }
        }
        /// <summary>
        /// Maps a status to the step reached and that step's state, ignoring case through ToLower
        /// and falling back to FIRST/SUCCESS for unknown values. The two tables differ: for apply
        /// type 1, "approved" and "pending" both give THIRD/WAITING, while for other types
        /// "approved" gives FORTH/SUCCESS and "pending" gives SECOND/WAITING.
        /// </summary>
        private CurrentStatus GetApplyStatus(DGLApplicationEntity application)
        {
            application.AppStatus = Helper.Trim(application.AppStatus);
            if (_applyType == 1)
            {
                switch (application.AppStatus.ToLower())
                {
                    case "new":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.FIRST, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
                    case "undecision":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.WAITING };
                    case "canceled":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.FAIL };
                    case "rejected":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.FAIL };
                    case "approved":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.THIRD, CurrentApplyStatus = APPLY_STATUS.WAITING };
                    case "pending":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.THIRD, CurrentApplyStatus = APPLY_STATUS.WAITING };
                    case "funded":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.FORTH, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
                    default:
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.FIRST, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
                }

            }
            else
            {
                switch (application.AppStatus.ToLower())
                {
                    case "new":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.FIRST, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
                    case "pending":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.WAITING };
                    case "rejected":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.FAIL };
                    case "canceled":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.SECOND, CurrentApplyStatus = APPLY_STATUS.FAIL };
                    case "pre-approved":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.THIRD, CurrentApplyStatus = APPLY_STATUS.WAITING };
                    case "activated":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.FORTH, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
                    case "approved":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.FORTH, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
                    case "pickupcard":
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.FORTH, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
                    default:
                        return new CurrentStatus() { CurrentStep = APPLY_STEP.FIRST, CurrentApplyStatus = APPLY_STATUS.SUCCESS };
                }

            }
        }

        /// <summary>
        /// Returns a date only for steps already reached, treating APPLY_STEP as ordered FIRST &lt;
        /// SECOND &lt; THIRD &lt; FORTH. Example: if the current step is SECOND, asking for THIRD
        /// gives null and asking for FIRST gives ApplyDate.
        /// </summary>
        private DateTime? GetDate(DGLApplicationEntity application, APPLY_STEP currentStep)
        {
            if (GetApplyStatus(application).CurrentStep < currentStep)
            {
                return null;
            }
            switch (currentStep)
            {
                case APPLY_STEP.FIRST:
                    return application.ApplyDate;
                case APPLY_STEP.SECOND:
                    return application.DecisionDate;
                case APPLY_STEP.THIRD:
                    return application.ApprovedDate;
                case APPLY_STEP.FORTH:
                    return application.FundedDate;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds one timeline entry. The icon state is the current state for the current step,
        /// SUCCESS for earlier steps and IDLE for later ones. Example, type 1 "rejected": FIRST is
        /// SUCCESS with ApplyDate, SECOND is FAIL with DecisionDate, and THIRD and FORTH are IDLE
        /// with null dates.
        /// </summary>
        private ActionModel GetAcion(DGLApplicationEntity application, APPLY_STEP currentStep)
        {
            var currentStatus = GetApplyStatus(application);
            var actionDate = GetDate(application, currentStep);
            APPLY_STATUS status;
            // Stays empty unless the SECOND step sets it below, so only the decision step ever
            // shows a status description.
            string actionCurrentStatus = "";
            if (currentStep == currentStatus.CurrentStep)
            {
                status = currentStatus.CurrentApplyStatus;
            }
            else if (currentStep < currentStatus.CurrentStep)
            {
                status = APPLY_STATUS.SUCCESS;
            }
            else
            {
                status = APPLY_STATUS.IDLE;
            }
            string statusText = "";
            switch (currentStep)
            {
                case APPLY_STEP.FIRST:
                    if (_applyType == 1)
                    {
                        statusText = IFinResources.appstatuspage_status_apply_ploan;
                    }
                    else
                    {
                        statusText = IFinResources.appstatuspage_status_apply;
                    }
                    break;
                case APPLY_STEP.SECOND:
                    if (_applyType == 1)
                    {
                        statusText = IFinResources.appstatuspage_status_decision_ploan;
                    }
                    else
                    {
                        statusText = IFinResources.appstatuspage_status_decision;
                    }
                    // The description appears only once the decision step has been reached. Until
                    // then the decision entry shows just its label.
                    if (currentStep <= currentStatus.CurrentStep)
                    {
                        actionCurrentStatus = application.AppStatusDescDisplay;
                    }
                    break;
                case APPLY_STEP.THIRD:
                    if (_applyType == 1)
                    {
                        statusText = IFinResources.appstatuspage_status_approved_ploan;
                    }
                    else
                    {
                        statusText = IFinResources.appstatuspage_status_approved;
                    }
                    break;
                case APPLY_STEP.FORTH:
                    if (_applyType == 1)
                    {
                        statusText = IFinResources.appstatuspage_status_funded;
                    }
                    else
                    {
                        statusText = IFinResources.appstatuspage_status_sent;
                    }
                    break;
            }

            // Status is the same overall CurrentStatus on all four entries. Only ActionImageStatus
            // and the date differ from step to step.
            return new ActionModel()
            {
                Status = currentStatus,
                Action = statusText,
                ActionTime = actionDate,
                ActionCurrentStatus = actionCurrentStatus,
                ActionImageStatus = status
            };
        }

        /// <summary>
        /// Each assignment raises its own PropertyChanged, so the four timeline entries update one
        /// by one, from FIRST to FORTH.
        /// </summary>
        private void CreateDataNew()
        {
            FirstAction = GetAcion(_application, APPLY_STEP.FIRST);
            SecondAction = GetAcion(_application, APPLY_STEP.SECOND);
            ThirdAction = GetAcion(_application, APPLY_STEP.THIRD);
            ForthAction = GetAcion(_application, APPLY_STEP.FORTH);
        }
        /// <summary>
        /// An async void event handler, so every exception has to be caught here. The early returns
        /// below still pass through finally, which removes the waiting sign.
        /// </summary>
        private async void OnButtonClicked(object sender, EventArgs e)

        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                // _buttonState is whatever CheckShowButton set during the last load, so a click
                // acts on the status as of the most recent refresh.
                switch (_buttonState)
                {
                    case BUTTON_STATE.REQUESTDOCUMENT:
                        SAL.PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinApplicationStatusFlow", "REQUESTDOCUMENT");
                        if (_applyType == 1)
                        {
                            // Both the document request id and a non-empty document list are
                            // required. Without either, an alert is shown and the user stays on
                            // this page.
                            if (string.IsNullOrEmpty(_application.SMFDocReqId))
                            {
                                await DisplayAlert("", IFinResources.appstatuspage_status_errer_message_dont_have_docrequest_id, StringResources.error_button_ok);
                                return;
                            }
                            if (_application.DocumentList == null || _application.DocumentList.Document == null || _application.DocumentList.Document.Count == 0)
                            {
                                await DisplayAlert("", IFinResources.appstatuspage_status_errer_message_dont_have + " " + IFinResources.appstatuspage_document_list_message + " " + IFinResources.appstatuspage_status_errer_message_wrong, StringResources.error_button_ok);
                                return;
                            }
                            // The shared draft route and feedback reference number are set before
                            // the document page is created and pushed.
                            IFinSaveDraftModel.Instance.appRoute = IFinRoute.SubmitApp;
                            Views.DigitalLending.IFin.IFinFeedBackModel.FeedBackModel.fenlarexRefNo = this._application.FenlarexRefNo;

                            await NavigationUtils.PushPageWithoutTabBar(this, new IFinTakePhotoDocList(false));
                        }
                        else
                        {

                            await DisplayAlert($"Invalid Apply Type", " Flow Credit Card", StringResources.error_button_ok);
                        }
                        break;
                    case BUTTON_STATE.APPROVED:
                        SAL.PrinoMex.Current.PostEvent("ApplyIFin", "ClickIFinApplicationStatusFlow", "APPROVED");
                        if (_applyType == 1)
                        {

                            // Hands the current, possibly reloaded, application to the signing
                            // info page.
                            await NavigationUtils.PushPageWithoutTabBar(this, new IFinApplicationSignWaittingInfoPage(_application));
                        }
                        else
                        {
                            await DisplayAlert($"Invalid Apply Type", " Flow Credit Card", StringResources.error_button_ok);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Removes the sign before the error dialog opens. The finally block then calls
                // removal a second time.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// NONE is the default value of the field, which keeps the click handler inactive until
        /// CheckShowButton picks a state.
        /// </summary>
        private enum BUTTON_STATE
        {
            NONE = 0,
            REQUESTDOCUMENT = 1,
            APPROVED = 2,
        }
    }


}
