/*
 * Shows a consent screen as step 4 of a 6-step bar, builds its ConfirmNCBView once on first
 * appearance and lets the user agree or disagree. The page is its own BindingContext, so
 * IsNextButtonEnabled and IsIndicatorRunning reach the XAML through PropertyChanged. Scrolling
 * within 21 units of the bottom sets isEndScrolled, and CheckEnableButton mirrors that flag into
 * IsNextButtonEnabled once isLoaded is false. Agree and disagree each run the same chain:
 * SubmitConsentTerm, then InsertLogSummary, then IFinSaveDraft, with each step running only if the
 * one before returned true. Agree then pushes NDIDWalkthroughPage; disagree first asks for
 * confirmation, saves a drop lead and leaves for the overview or login page. Hardware back is
 * swallowed, and the nav-bar back button leads to ApplicationReviewPage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.Custom;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmNCBPage : ContentPage
    {
        /// <summary>
        /// Set once the user scrolls near the bottom and never reset on this page, so once true it
        /// stays true for this page instance.
        /// </summary>
        bool isEndScrolled = false;
        bool isNextButtonEnabled = false;
        bool _isIndicatorRunning = false;

        /// <summary>
        /// Raises PropertyChanged so bindings against this page (its own BindingContext) pick up
        /// the change.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// Written only by CheckEnableButton; raises PropertyChanged so a bound button reacts.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get { return isNextButtonEnabled; }
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged("IsNextButtonEnabled");
            }
        }

        /////////////Properties/////////////
        public string PageConfirmNCBPage { get; } = "PageConfirmNCBPage";
        /// <summary>
        /// Like PageConfirmNCBPage, each of these read-only strings holds text equal to its
        /// property's own name; nothing in this class reads them.
        /// </summary>
        public string BtnNavigationBack { get; } = "BtnNavigationBack";
        public string StkStatusBar { get; } = "StkStatusBar";
        public string StkConfirmNCBView { get; } = "StkConfirmNCBView";
        public string ImgDalviroBackground { get; } = "ImgDalviroBackground";
        public string ImgDalviro { get; } = "ImgDalviro";
        public string ScrollPage { get; } = "ScrollPage";
        public string BtnAgree { get; } = "BtnAgree";
        public string BtnDisAgree { get; } = "BtnDisAgree";
        /////////////Methods/////////////
        bool isLoaded = true;
        /// <summary>
        /// Save point passed to IFinSaveDraft: 11 on agree. Disagree overwrites it with 10, and the
        /// field keeps 10, so a later agree on the same instance also saves with 10. The isLoaded
        /// flag above starts true and turns false only after Loading builds the content.
        /// </summary>
        private int lastSavePoint = 11;
        /// <summary>
        /// Builds the XAML, hides the navigation bar and adds the step bar with step 4 of 6
        /// current. Exceptions are only logged, so a failure can leave the page partly built.
        /// </summary>
        public ConfirmNCBPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);

                BindingContext = this;
            }
            catch (Exception ex)
            {
				Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Started by OnAppearing through Task.Run, so it begins off the UI thread; it shows the
        /// waiting sign, then queues all view work on the main thread.
        /// </summary>
        async Task Loading()
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                // Children of a layout must be changed on the main thread, which is why the build
                // is marshalled here.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsIndicatorRunning = true;
                        // Checked again on the main thread so that two queued loads, from the page
                        // appearing twice before either runs, still build the content only once.
                        if (isLoaded)
                        {
                            StackLayoutX.Children.Clear();

                            // Clearing first means the layout holds exactly this view plus a
                            // 30-high spacer.
                            StackLayoutX.Children.Add(new ConfirmNCBView(isScreenShot: false));
                            StackLayoutX.Children.Add(new BoxView() { HeightRequest = 30 });


                            IsIndicatorRunning = false;
                            // Clearing the flag also lets CheckEnableButton start updating the
                            // button state.
                            isLoaded = false;
                        }
                    }
                    catch (Exception ex)
                    {
						Helper.DebugError(this, ex);
                    }

                    // Sits outside the inner try, so the waiting sign is removed whether or not
                    // the build threw.
                    BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
				Helper.DebugError(this, ex);
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
           
        }

        /// <summary>
        /// Builds one entry per step. Example: totalStep 6 and iActive 4 mark steps 1 to 4 active,
        /// step 4 as current and steps 5 and 6 inactive. Every step gets the same title text.
        /// </summary>
        void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            try
            {
                List<StepBarControl.DataModel> stepList = new List<StepBarControl.DataModel>();
                string mainTitle = IFinResources.ifinconfirminformation_regis_confirm_button;

                for (int i = 1; i <= totalStep; i++)
                {
                    // The "0" format renders the step number as a plain integer such as "4".
                    stepList.Add(new StepBarControl.DataModel() { IsActive = (i <= iActive), IsCurrentStep = (i == iActive), DisplayNumber = i.ToString("0"), DisplayTitle = mainTitle });
                }

                StackStatusBar.Children.Add(new StepBarControl(stepList, styleX));
                StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
            }
            catch (Exception ex)
            {
				Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Sends the draft model's transaction ID and GUID with only the last argument, the consent
        /// flag, set. Returns true only on a non-error result. On error it posts a page view,
        /// queues either the unsuccess page or an alert on the main thread without awaiting it, and
        /// returns false at once. Exceptions are logged and return false.
        /// </summary>
        private async Task<bool> SubmitConsentTerm(bool acceptNcbTerm)
        {
            try
            {
                DTO.ResultEntity submitConsentTermResult = await SAL.PrinoMex.Current.Connection.NewESignatureSubmitConsent(IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, null, null, null, null, null, null, null, acceptNcbTerm);
                if (submitConsentTermResult.IsError())
                {
                    await SAL.PrinoMex.Current.PostPageView("iFinESigValidateIDCardResult", "ValidateIDCard");

                    if ((bool)submitConsentTermResult.IsUnsuccessPage)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(submitConsentTermResult), 1);                            
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFin.IFinHelper.ShowErrorDisplayAlert(this, submitConsentTermResult);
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
        /// Logs a summary row for the current transaction with the given code and flag; callers
        /// pass "EIFIN011" with "Y" or "N". Errors are handled as in SubmitConsentTerm, and
        /// exceptions return false without any message to the user.
        /// </summary>
        private async Task<bool> InsertLogSummary(string idCode, string flag)
        {
            try
            {
                DTO.ResultEntity result = new DTO.ResultEntity();
                result = await SAL.PrinoMex.Current.Connection.NewESignatureInsertLogSummary(IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, flag);

                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {                
                        if (result.IsUnsuccessPage == true)
                        {
                            await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(result), 1);
                        }
                        else
                        {
                            await IFin.IFinHelper.ShowErrorDisplayAlert(this, result);
                        }
                    });
                    return false;
                }
                return true;
            }
            catch(Exception ex)
            {
                string className = this.GetType().Name;
                return false;
            }
        }

        /// <summary>
        /// Takes no action while isLoaded is still true. The button state is only recalculated once
        /// the content has loaded and that flag is false.
        /// </summary>
        void CheckEnableButton()
        {
            try
            {
                if (isLoaded)
                    return;

                // The net result equals isEndScrolled. Example: with isEndScrolled false, the
                // button stays false; with it true, the button becomes true.
                IsNextButtonEnabled = false;
                bool isEnabledNextButton = true;
                if (isEnabledNextButton)
                {
                    isEnabledNextButton = isEndScrolled;
                }

                if (isEnabledNextButton)
                {
                    IsNextButtonEnabled = isEnabledNextButton;
                }

               
            }
            catch (Exception ex)
            {
                string className = this.GetType().Name;
            }
        }
        /////////////Events///////////// 
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The title is set before the page-view tag is posted with this page, a pattern
                // the disagree path repeats with a different title.
                Title = SAL.PrinoMex.NDType.NCBConsent.ToString();
                IFin.IFinHelper.TagPostPageView(this, null);

                if (isLoaded)
                {
                    // Not awaited; Loading runs in the background and marshals its own UI work.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
				Helper.DebugError(this, ex);
            }

        }
        /// <summary>
        /// Runs the agree chain behind the waiting sign. A failing step has already shown its own
        /// alert or navigation, so this method only stops.
        /// </summary>
        public async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {           
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                IFin.IFinHelper.TagPostEvent(SAL.PrinoMex.NDType.AcceptConsentInformationDisclosureNext.ToString(), "Y");
                // The consent flags are set before any server call and stay true even if a later
                // step fails.
                IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Status = true;
                IFin.IFinSaveDraftModel.Instance.ESigSaveTerm.NCBTerm = true;
                bool isProcess = true;
                if (isProcess)
                {
                    isProcess = await SubmitConsentTerm(true);
                }

                if (isProcess)
                {
                    isProcess = await InsertLogSummary("EIFIN011", "Y");
                }

                if (isProcess)
                {
                    // Saves the draft with save point 11 unless a disagree on this instance
                    // already set it to 10.
                    isProcess = await IFin.IFinHelper.IFinSaveDraft(this, false, IFin.IFinModel.Instance.DraftId, lastSavePoint, IFin.IFinSaveDraftModel.Instance);
                }

                if (isProcess)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new NDND.NDIDWalkthroughPage());
                    });
                }
            }
            catch (Exception ex)
            {
				Helper.DebugError(this, ex);
            }
            finally
            {
                // Runs on every exit, including right after the walkthrough navigation has been
                // queued.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Records the refusal, asks for confirmation, then runs the disagree chain and saves a
        /// drop lead.
        /// </summary>
        public async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {   
                IFin.IFinHelper.TagPostEvent(SAL.PrinoMex.NDType.DisAgreeConsentInformationDisclosureNext.ToString(), "N");
                // The flags are set false before the dialog, so they stay false even when the user
                // cancels.
                IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Status = false;
                IFin.IFinSaveDraftModel.Instance.ESigSaveTerm.NCBTerm = false;

                // The result is true when the accept text is pressed and false on cancel.
                bool answer = await DisplayAlert(IFinResources.ifinconfirminformation_disclosure_title, IFinResources.ifinconfirminformation_disclosure_message, IFinResources.ifinconfirminformation_disclosure_accept, IFinResources.ifin_canceltext);
                // The title and page-view tag change whatever the answer is.
                Title = SAL.PrinoMex.NDType.NCBConsentNotAccept.ToString();
                IFin.IFinHelper.TagPostPageView(this, null);
                if (answer)
                {
                    BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                    bool isProcess = true;
                    if (isProcess)
                    {
                        isProcess = await SubmitConsentTerm(false);
                    }

                    if (isProcess)
                    {
                        isProcess = await InsertLogSummary("EIFIN011", "N");
                    }

                    if (isProcess)
                    {
                        lastSavePoint = 10;
                        isProcess = await IFin.IFinHelper.IFinSaveDraft(this, false, IFin.IFinModel.Instance.DraftId, lastSavePoint, IFin.IFinSaveDraftModel.Instance);
                    }

                    if (isProcess)
                    {
                        // Saves the applicant's name, phones and email as a drop lead of type
                        // NOTNCB, converted to text by ObjToStr.
                        DTO.ResultEntity saveDropLeadResult = await SAL.PrinoMex.Current.Connection.NewESignatureSaveDropLead(
                            IFin.IFinModel.Instance.DraftId
                            , IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name
                            , IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name
                            , IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone
                            , IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone_Other
                            , IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email
                            , Helper.ObjToStr(DTO.IFinDropLeadType.NOTNCB));


                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // On error, an unsuccess result replaces the page with IFinSuccessPage
                            // in Unsuccess mode and any other error shows a dialog. On success the
                            // app goes to the overview or login page.
                            if (saveDropLeadResult.IsError())
                            {
                                if (saveDropLeadResult.IsUnsuccessPage == true)
                                {
                                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new IFin.IFinSuccessPage(IFin.IFinSuccessPage.Mode.Unsuccess, saveDropLeadResult.ErrorMessage, IFinResources.errorsystem, false, true, IFinResources.ifin_alertcancel), 1);

                                }
                                else
                                {
                                    await Services.ErrorUtils.ShowErrorDialog(this, saveDropLeadResult);
                                }
                            }
                            else
                            {
                                //Go to Overview Page
                                Services.NavigationUtils.GoToOverviewPageOrLoginPage();
                                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

                            }
                        });
                    }
                }
                // The waiting sign is removed here, again in finally and also in the queued
                // success branch, so it is cleared whether or not that lambda has run yet.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Remaining distance = content height − viewport height − ScrollY. Example: 2000 − 800 −
        /// 1185 = 15, which is under 21, so the end counts as reached.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                // If the sender is not a ScrollView the cast yields null, the next line throws,
                // and the catch only logs it.
                var scrollView = sender as ScrollView;
                if ((scrollView.ContentSize.Height - scrollView.Height - e.ScrollY) < 21)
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
        /// With more than one page on the stack, it pops back when the previous page is
        /// ApplicationReviewPage and otherwise replaces this page with a new one. With this page
        /// alone, the second block pushes ApplicationReviewPage. Clearing isProcess keeps the two
        /// blocks exclusive.
        /// </summary>
        private async void BackNavigationBar_Clicked(object sender, EventArgs e)
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                bool isProcess = true;
                if (isProcess && Navigation.NavigationStack.Count > 1)
                {
                    isProcess = false;
                    if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ApplicationReviewPage)
                    {
                        await Services.NavigationUtils.PopPage(this);
                    }
                    else
                    {
                        await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new ApplicationReviewPage());
                    }
                }

                if (isProcess)
                {
                    isProcess = false;
                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new ApplicationReviewPage());
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Returning true cancels the hardware back action, so only the nav-bar back button leaves
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
