/*
 * Shows a consent step of an e-signature flow, records the user's agree or disagree answer through
 * backend calls and the shared draft model, and then moves on to the next page or ends the
 * application. The constructor builds a six-step progress bar with step 4 current. OnAppearing
 * builds the consent view once through Loading. Scrolling near the bottom enables the next button
 * through CheckEnableButton. Both buttons run the same chain: submit the consent term, insert a
 * log summary, then save the draft. Each step runs only if the one before it returned true, and a
 * failure stops the chain after showing its own error page or alert.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature.Views;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureConfirmNCBPage : ContentPage
    {
        /// <summary>
        /// Bindable flag, raised through OnPropertyChanged so XAML bindings follow it; Loading sets
        /// it while the consent view is being built.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }
        private bool _isIndicatorRunning;

        /// <summary>
        /// Bound enable state of the next button; only CheckEnableButton changes it, and only after
        /// the content has loaded.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get => isNextButtonEnabled;
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        /// <summary>
        /// True until Loading has built the consent view once; it stops later appearances from
        /// rebuilding the view and keeps CheckEnableButton inactive before content exists.
        /// </summary>
        bool isLoaded = true;
        /// <summary>
        /// Sticky: set once the user nears the bottom in OnScrolled and never reset, so scrolling
        /// back up keeps the button enabled.
        /// </summary>
        bool isEndScrolled;
        bool isNextButtonEnabled;
        /// <summary>
        /// Save point passed to IFinSaveDraft; 11 on agree, while the disagree path changes it to
        /// 10 before saving.
        /// </summary>
        int lastSavePoint = 11;

        public ESignatureConfirmNCBPage()
        {
            try
            {
                InitializeComponent();
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                // Six steps with the fourth active and current, added above the content at
                // construction time.
                Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);
                BindingContext = this;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Runs through Task.Run from OnAppearing, so the view changes are sent to the main thread
        /// with BeginInvokeOnMainThread. The outer catch only covers failures before that dispatch;
        /// the inner catch logs errors raised while building the view.
        /// </summary>
        async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsIndicatorRunning = true;

                        // Guards against building the view twice if OnAppearing fires again before
                        // the first build has cleared the flag.
                        if (isLoaded)
                        {
                            StackLayoutX.Children.Clear();
                            StackLayoutX.Children.Add(new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB.ConfirmNCBView(false));

                            StackLayoutX.Children.Add(new BoxView { HeightRequest = 30 });
                            IsIndicatorRunning = false;
                            isLoaded = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                    // Runs inside the main-thread action, so the waiting sign shown at the start
                    // stays up until the content has been added or has failed.
                    FullWaitingSign.RemoveWaitingSign(this);
                    this.BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);

                Helper.DebugError(this, ex);

                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Builds one DataModel per step. Example with totalStep 6 and iActive 4: steps 1 to 4 are
        /// active, only step 4 is current, and steps 5 and 6 are inactive. Each step gets the same
        /// title resource, and "{0:#}" formats the index as "1" through "6".
        /// </summary>
        void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            try
            {
                var dataModelList = new System.Collections.Generic.List<StepBarControl.DataModel>();
                var lbStep = IFinResources.ifinconfirminformation_regis_confirm_button;
                for (var i = 1; i <= totalStep; i++)
                {
                    dataModelList.Add(new StepBarControl.DataModel()
                    {
                        IsActive = i <= iActive,
                        IsCurrentStep = (i == iActive),
                        DisplayNumber = string.Format("{0:#}", i),
                        DisplayTitle = lbStep,
                    });
                }

                // The spacer BoxView adds a 10-unit gap below the bar.
                StackStatusBar.Children.Add(new StepBarControl(dataModelList, styleX));
                StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Sends the consent answer with the draft's transaction ID and GUID. It returns true only
        /// when the result is not an error. On an error it posts a page view, then queues either
        /// the unsuccessful page, which replaces the stack, or an error alert. That UI work runs on
        /// the main thread and is not awaited, so false returns at once. Exceptions are logged and
        /// also give false.
        /// </summary>
        async Task<bool> SubmitConsentTerm(bool acceptNcbTerm)
        {
            try
            {
                var submitConsentTermResult = await PrinoMex.Current.Connection.IFinESigSubmitConsent(IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, NCBTerm: acceptNcbTerm);
                if (submitConsentTermResult.IsError())
                {
                    await PrinoMex.Current.PostPageView("iFinESigValidateIDCardResult", "ValidateIDCard");

                    if (submitConsentTermResult.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(submitConsentTermResult), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, submitConsentTermResult, false);                            
                        });
                    }
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Logs the consent answer ("Y" or "N") against the transaction with a fixed code. Error
        /// results show the unsuccessful page or an alert on the main thread and return false.
        /// Exceptions are swallowed without logging and also return false.
        /// </summary>
        async Task<bool> InsertLogSummary(string flag)
        {
            var result = new ResultEntity();
            try
            {
                result = await PrinoMex.Current.Connection.IFinESigInsertLogSummary(IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, "EIFIN011", flag);
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                        }
                    });
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                var page = GetType().Name;
                return false;
            }
        }

        /// <summary>
        /// Enables the next button only once content has loaded and the user has scrolled to the
        /// end; otherwise it leaves it disabled.
        /// </summary>
        void CheckEnableButton()
        {
            try
            {
                if (isLoaded) return;
                IsNextButtonEnabled = false;
                var _validate = true;
                if (_validate) _validate = isEndScrolled;
                if (_validate) IsNextButtonEnabled = _validate;

            }
            catch (Exception)
            {
                var page = GetType().Name;
            }
        }

        /// <summary>
        /// Clears any waiting sign left from an earlier navigation, tags the page view under the
        /// "NCBConsent" title, and builds the content on the first appearance only.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                FullWaitingSign.RemoveWaitingSign(this);

                Title = "NCBConsent";
                IFinHelper.TagPostPageView(this);

                if (isLoaded)
                {
                    // Fire-and-forget: the returned task is not awaited, so OnAppearing returns
                    // before the content is built.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Agree path. Marks consent true in the shared draft model before any backend call, so the
        /// flags stay set even if a later step fails. The finally block removes the waiting sign
        /// whether the chain succeeds, fails, or throws.
        /// </summary>
        public async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                IFinHelper.TagPostEvent("AcceptConsentInformationDisclosureNext", "Y");

                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Status = true;
                IFinSaveDraftModel.Instance.ESigSaveTerm.NCBTerm = true;

                // Each following if runs only while every earlier step has succeeded; the first
                // false result skips the rest.
                var _resultValidate = true;

                if (_resultValidate)
                {
                    _resultValidate = await SubmitConsentTerm(true);
                }

                if (_resultValidate)
                {
                    _resultValidate = await InsertLogSummary("Y");
                }

                if (_resultValidate)
                {
                    // Saves the draft at save point 11 (lastSavePoint) with the consent flags set
                    // above.
                    _resultValidate = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                }

                if (_resultValidate)
                {
                    // Navigation to the walkthrough is queued on the main thread and not awaited.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureNDIDWalkthroughPage());
                    });
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }


        /// <summary>
        /// Disagree path. Sets the consent flags to false, then asks for confirmation. If the user
        /// confirms, it runs the same submit, log and save chain with false, "N" and save point 10,
        /// then records a drop lead and leaves the flow.
        /// </summary>
        public async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                IFinHelper.TagPostEvent("DisAgreeConsentInformationDisclosureNext", "N");
             
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Status = false;
                IFinSaveDraftModel.Instance.ESigSaveTerm.NCBTerm = false;

                // True when the user picks the accept option of the dialog and false on cancel;
                // cancelling leaves the flags false and does nothing else.
                var result = await DisplayAlert(IFinResources.ifinconfirminformation_disclosure_title, IFinResources.ifinconfirminformation_disclosure_message, IFinResources.ifinconfirminformation_disclosure_accept, IFinResources.ifin_canceltext);

                // Retitled and tagged as a page view whether or not the user confirmed.
                Title = "NCBConsentNotAccept";
                IFinHelper.TagPostPageView(this);

                if (result)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    var _resultValidate = true;

                    if (_resultValidate)
                    {
                        _resultValidate = await SubmitConsentTerm(false);
                    }

                    if (_resultValidate)
                    {
                        _resultValidate = await InsertLogSummary("N");
                    }

                    if (_resultValidate)
                    {
                        // Overwrites the field, so this page instance keeps 10 for any later save.
                        lastSavePoint = 10;
                        _resultValidate = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    }

                    if (_resultValidate)
                    {
                        // Sends the applicant's name, phone numbers and email from the draft with
                        // the NOTNCB drop-lead type.
                        var saveDropLeadResult = await PrinoMex.Current.Connection.IFinSaveDropLead(IFinModel.Instance.DraftId, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone_Other, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email,
                    Helper.ObjToStr(IFinDropLeadType.NOTNCB));

                        // Result handling runs later on the main thread. An unsuccessful-page
                        // result replaces the stack with an unsuccess IFinSuccessPage, other
                        // errors show a dialog, and success goes to the overview.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (saveDropLeadResult.IsError())
                            {

                                if (saveDropLeadResult.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess, saveDropLeadResult.ErrorMessage, IFinResources.errorsystem, false, true, IFinResources.ifin_alertcancel), 1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, saveDropLeadResult);
                                }
                            }
                            else
                            {
                                NavigationUtils.GoToOverviewPage();
                                FullWaitingSign.RemoveWaitingSign(this);
                            }

                        });
                    }
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);

                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Marks the end as reached when the remaining scroll distance is under 21 units. Example:
        /// content 2000 high, viewport 800, ScrollY 1185 gives 2000 - 800 - 1185 = 15, which counts
        /// as the end. The button state is then rechecked on every scroll event.
        /// </summary>
        void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                var scrollView = sender as ScrollView;
                if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 21)
                {
                    isEndScrolled = true;
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Goes back to the application review page. If that page is directly below this one it
        /// pops; otherwise it pushes a new review page and replaces the stack. This needs at least
        /// two pages on the navigation stack.
        /// </summary>
        private async void BackNavigationBar_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureApplicationReviewPage)
            {
                await NavigationUtils.PopPage(this);
            }
            else
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureApplicationReviewPage(), 0);
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the only way back is the on-screen
        /// back button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
