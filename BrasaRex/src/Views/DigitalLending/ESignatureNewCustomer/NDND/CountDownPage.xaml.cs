/*
 * Runs the waiting page for a pending digital-ID e-signature request. The page polls the request
 * status every five seconds for as long as it is shown. The first successful reply starts an
 * on-screen countdown. An approval saves the draft and opens the loan confirmation page. An error
 * closes the request and then does one of three things: opens an unsuccessful page, shows a
 * two-button alert, or shows a generic error. The fields checkRequestStatus, isLoaded, timeOut and
 * isPolling are shared between Loading, ShowDisplayAlert and OnAppearing, and they decide when
 * polling stops and whether a second polling loop may start.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.CustomView;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.IConfirm;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountDownPage : ContentPage
    {
        #region Properties

        /// <summary>
        /// A null selection flag counts as false, so the page then uses the standard digital-ID
        /// texts and images.
        /// </summary>
        public bool IsNdidAgent => IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent ?? false;

        private bool isEnableButton;
        /// <summary>
        /// Like the other bindable properties below, the setter raises a change notification so
        /// XAML bindings refresh when the value is replaced.
        /// </summary>
        public bool IsEnableButton
        {
            set
            {
                isEnableButton = value;
                OnPropertyChanged("IsEnableButton");
            }
            get
            {
                return isEnableButton;
            }
        }

        /// <summary>
        /// Stays false until the first successful status reply. While it is false, each poll shows
        /// the full-screen waiting sign, and the first success builds the countdown timer.
        /// </summary>
        bool isLoaded = false;
        /// <summary>
        /// Deadline for the countdown, built from the first successful reply. Until then it holds
        /// DateTime's default value.
        /// </summary>
        private DateTime timeOut;
        private String titleText;
        public String TitleText
        {
            set
            {
                titleText = value;
                OnPropertyChanged("TitleText");
            }
            get
            {
                return titleText;
            }
        }

        private String identifyMethodText;
        public String IdentifyMethodText
        {
            set
            {
                identifyMethodText = value;
                OnPropertyChanged("IdentifyMethodText");
            }
            get
            {
                return identifyMethodText;
            }
        }

        private Xamarin.Forms.ImageSource step1Image;
        public Xamarin.Forms.ImageSource Step1Image
        {
            set
            {
                step1Image = value;
                OnPropertyChanged("Step1Image");
            }
            get
            {
                return step1Image;
            }
        }

        private Xamarin.Forms.ImageSource step2Image;
        public Xamarin.Forms.ImageSource Step2Image
        {
            set
            {
                step2Image = value;
                OnPropertyChanged("Step2Image");
            }
            get
            {
                return step2Image;
            }
        }

        private Xamarin.Forms.ImageSource step3Image;
        public Xamarin.Forms.ImageSource Step3Image
        {
            set
            {
                step3Image = value;
                OnPropertyChanged("Step3Image");
            }
            get
            {
                return step3Image;
            }
        }

        private String step1Text;
        public String Step1Text
        {
            set
            {
                step1Text = value;
                OnPropertyChanged("Step1Text");
            }
            get
            {
                return step1Text;
            }
        }

        private String step2Text;
        public String Step2Text
        {
            set
            {
                step2Text = value;
                OnPropertyChanged("Step2Text");
            }
            get
            {
                return step2Text;
            }
        }

        private String step3Text;
        public String Step3Text
        {
            set
            {
                step3Text = value;
                OnPropertyChanged("Step3Text");
            }
            get
            {
                return step3Text;
            }
        }

        /// <summary>
        /// Save point sent with the draft save after approval. GoToIConfirmChannel_BtnRightClicked
        /// overwrites it with 100 before its own save.
        /// </summary>
        private int lastSavePoint = 16;
        /// <summary>
        /// Replaced by the reply's UpdatedDate on the first successful poll.
        /// </summary>
        private DateTime? leftTime = default(DateTime);

        /// <summary>
        /// Condition of the polling loop in Loading. Each terminal branch clears it, so the loop
        /// ends after the current five-second delay.
        /// </summary>
        bool checkRequestStatus = true;

        /// <summary>
        /// Guards OnAppearing so that showing the page again while a loop is still running does not
        /// start a second polling loop.
        /// </summary>
        bool isPolling = false;


        #endregion

        #region Constructer

        /// <summary>
        /// Hides the navigation bar, builds the step bar showing step 4 of 6 as the current step,
        /// adds the phone contact view, and fills the step texts and images before the page is
        /// first shown.
        /// </summary>
        public CountDownPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            //Add control for StepBar
            Add_StepBarControl(6, 4, Custom.StepBarControl.StyleType.ActiveChecked);

            PhoneCallView phone = new PhoneCallView();
            stackPhone.Children.Add(phone);

            InitialDisplay();
        }

        /// <summary>
        /// Builds one step model per position, with the same title on every step. With totalStep 6
        /// and iActive 4, steps 1 to 4 are active, only step 4 is current, and "{0:#}" formats 1 as
        /// "1". A 10-unit spacer is added under the bar.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
        {
            List<Custom.StepBarControl.DataModel> data = new List<Custom.StepBarControl.DataModel>();

            string titleStep = IFinResources.ifinconfirminformation_regis_confirm_button;

            //dynamic create StepBar
            for (int i = 1; i <= totalStep; i++)
            {
                data.Add(new Custom.StepBarControl.DataModel
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = String.Format("{0:#}", i),
                    DisplayTitle = titleStep
                });
            }


            StackStatusBar.Children.Add(new Custom.StepBarControl(data, styleX));
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }
        /// <summary>
        /// Picks the service-point (agent) texts and images when IsNdidAgent is true, and the
        /// standard digital-ID set otherwise. Both sets use the same image for step 3.
        /// </summary>
        private void InitialDisplay()
        {
            if (IsNdidAgent == true)
            {
                TitleText = IFinResources.esig_ndidv5_ByServicePoint_TitleText;
                IdentifyMethodText = IFinResources.esig_ndidv5_ByServicePoint_Method;
                Step1Text = IFinResources.esig_ndidv5_ByServicePoint_Step1;
                Step2Text = IFinResources.esig_ndidv5_ByServicePoint_Step2;
                Step3Text = IFinResources.esig_ndidv5_ByServicePoint_Step3;
                Step1Image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.ndid_agent_step1.png");
                Step2Image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.ndid_agent_step2.png");
                Step3Image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.nationaldigitalid_step3.png");
            }
            else
            {
                TitleText = IFinResources.esig_confirmwithintime;
                IdentifyMethodText = IFinResources.esig_nationaldigitalid_part3;
                Step1Text = IFinResources.esig_nationaldigitalid_part4;
                Step2Text = IFinResources.esig_nationaldigitalid_part5;
                Step3Text = IFinResources.esig_nationaldigitalid_part6;
                Step1Image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.nationaldigitalid_step1.png");
                Step2Image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.nationaldigitalid_step2.png");
                Step3Image = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.nationaldigitalid_step3.png");
            }

        }

        #endregion


        /// <summary>
        /// Polling loop, started from OnAppearing. Each pass asks for the request status using the
        /// transaction ID, GUID and RP reference number, handles the reply, and then waits five
        /// seconds. The loop ends only when a branch sets checkRequestStatus to false.
        /// </summary>
        async Task Loading()
        {
            while (checkRequestStatus == true)
            {
                //Check request status
                if (isLoaded == false)
                    FullWaitingSign.ShowWaitingSign(this);

                // Every poll sends the same three identifiers, all read from the shared singleton
                // models.
                ResultEntity resultCheckRequestStatus = await PrinoMex.Current.Connection.NewESignatureCheckRequestStatus(
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                    IFinModel.Instance.IFinESignatureRPReferenceNumber);

                if (isLoaded == false)
                    FullWaitingSign.RemoveWaitingSign(this);

                // Every error first closes the pending request, and only then picks an outcome. A
                // null IsUnsuccessPage is normalised to false so the comparison below is well
                // defined.
                if (resultCheckRequestStatus.IsError())
                {
                    await IFinHelper.CloseRequestNDIDAsync(this);
                    resultCheckRequestStatus.IsUnsuccessPage = resultCheckRequestStatus.IsUnsuccessPage ?? false;

                    if (resultCheckRequestStatus.IsUnsuccessPage == true)
                    {
                        checkRequestStatus = false;
                        Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultCheckRequestStatus), 1));
                        return;
                    }
                    else if (resultCheckRequestStatus.ErrorCode.ToUpper() == "M9987" || resultCheckRequestStatus.ErrorCode.ToUpper() == "M0620" || resultCheckRequestStatus.ErrorCode.ToUpper() == "M0757" || resultCheckRequestStatus.ErrorCode.ToUpper() == "M0758" || resultCheckRequestStatus.ErrorCode.ToUpper() == "M0790")
                    {
                        checkRequestStatus = false;
                        ShowDisplayAlert(resultCheckRequestStatus);
                        return;
                    }

                    // Here M0602 does not stop polling at once. The code waits in one-second steps
                    // until the countdown deadline is reached, then shows the alert. If timeOut
                    // was never set, it still holds DateTime's default, so the difference is
                    // negative and the wait ends immediately.
                    if (resultCheckRequestStatus.ErrorCode.ToUpper() == "M0602")
                    {
                        while (true)
                        {
                            // Compares the Minutes and Seconds parts of the remaining time span.
                            // For example, 1 minute 30 seconds left gives Minutes 1 and keeps
                            // waiting, while 0 minutes 1 second left ends the wait.
                            if (timeOut.Subtract(DateTime.Now).Minutes <= 0 && timeOut.Subtract(DateTime.Now).Seconds <= 1) // Timeout
                            {
                                checkRequestStatus = false;
                                break;
                            }

                            await Task.Delay(1000);
                        }
                        ShowDisplayAlert(resultCheckRequestStatus);

                    }
                    else
                    {
                        // Any other error code stops polling and shows the shared error alert on
                        // the UI thread.
                        checkRequestStatus = false;
                        Device.BeginInvokeOnMainThread(async () => await IFinHelper.ShowErrorDisplayAlert(this, resultCheckRequestStatus, false));
                    }

                }
                else
                {
                    if (isLoaded == false)
                    {
                        isLoaded = true;

                        // Only the Minute and Second parts of UpdatedDate are used, as a remaining
                        // duration. For example, 00:04:30 sets timeOut to now plus 4 minutes 30
                        // seconds.
                        leftTime = resultCheckRequestStatus.UpdatedDate;

                        timeOut = DateTime.Now.AddMinutes(leftTime.Value.Minute);

                        timeOut = timeOut.AddSeconds(leftTime.Value.Second);
                        // The timer is added only once, on the first successful poll, and its due
                        // date and timeout both use the same deadline.
                        DglNDIDCountDown timer = new DglNDIDCountDown(IsNdidAgent, IFinModel.Instance.IFinESignatureFenlarexReferenceNumber, IFinModel.Instance.IFinESignatureRPReferenceNumber);
                        timer.IDPDueDate = timeOut;
                        timer.IDPTimeout = timeOut;
                        stackTimer.Children.Add(timer);
                    }

                    // Check IDP Status Approved or Fail
                    if ("approved".Equals(resultCheckRequestStatus.ResultValue, StringComparison.OrdinalIgnoreCase) == true)
                    {
                        checkRequestStatus = false;

                        FullWaitingSign.ShowWaitingSign(this);

                        bool nextStep = true;

                        // The draft is saved with lastSavePoint 16. Navigation to the loan
                        // confirmation page happens only if the save reports success.
                        if (nextStep == true)
                            nextStep = await IFinHelper.IFinSaveDraft(this, draftId: IFinModel.Instance.DraftId, lastSavePoint: this.lastSavePoint, modelIFin: IFinSaveDraftModel.Instance);

                        if (nextStep == true)
                        {
                            Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushPageWithoutTabBar(this, new ConfirmApplyLoanPage()));
                        }

                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else
                    {
                        //reset loop
                        checkRequestStatus = true;

                    }
                }

                //keep loop for status post event and wait 5 sec
                await Task.Delay(5000);
            }
        }

        /// <summary>
        /// Shows the alert for one of the five codes handled in Loading, and does nothing for any
        /// other code. The message text is the server's ErrorMessage, or a resource fallback when
        /// that is null. Every alert's right button continues through the iConfirm channel. The
        /// left button cancels through CancelApplication_BtnLeftClicked for M9987, and through the
        /// drop-lead handler for the other four codes.
        /// </summary>
        void ShowDisplayAlert(ResultEntity result)
        {
            string descriptionM0602 = result.ErrorMessage ?? IFinResources.esig_ndid_identify_error;

            if (result.ErrorCode.ToUpper() == "M9987")
            {
                // Each branch first posts an analytics event: a reject event for M9987 and M0620,
                // a timeout event for M0602 and M0790, and separate events for M0757 and M0758.
                IFinHelper.TagPostEvent("FailIdPReject", "FAIL");
                DglDisplayAlert errorm9987 = new DglDisplayAlert(IFinResources.esig_iconfirm_fail_title, descriptionM0602, IFinResources.ifin_canceltext, IFinResources.esig_iconfirm_tryagin, 300);
                DglDisplayAlert.Show(this, errorm9987);
                errorm9987.BtnRightClicked += GoToIConfirmChannel_BtnRightClicked;
                errorm9987.BtnLeftClicked += CancelApplication_BtnLeftClicked;
            }
            else if (result.ErrorCode.ToUpper() == "M0620")
            {
                IFinHelper.TagPostEvent("FailIdPReject", "FAIL");
                DglDisplayAlert errorm0620 = new DglDisplayAlert(IFinResources.esig_iconfirm_fail_title, descriptionM0602, IFinResources.ifin_canceltext, IFinResources.esig_iconfirm_tryagin, 300);
                DglDisplayAlert.Show(this, errorm0620);
                errorm0620.BtnRightClicked += GoToIConfirmChannel_BtnRightClicked;
                errorm0620.BtnLeftClicked += CancelApplication_DropLeadTelesale_BtnLeftClicked;
            }
            else if (result.ErrorCode.ToUpper() == "M0602")
            {
                IFinHelper.TagPostEvent("FailRPTimeOut", "FAIL");
                DglDisplayAlert errorm0602 = new DglDisplayAlert(IFinResources.esig_iconfirm_fail_title, descriptionM0602, IFinResources.ifin_canceltext, IFinResources.esig_iconfirm_tryagin, 300);
                DglDisplayAlert.Show(this, errorm0602);
                errorm0602.BtnRightClicked += GoToIConfirmChannel_BtnRightClicked;
                errorm0602.BtnLeftClicked += CancelApplication_DropLeadTelesale_BtnLeftClicked;
            }
            else if (result.ErrorCode.ToUpper() == "M0790")
            {
                IFinHelper.TagPostEvent("FailRPTimeOut", "FAIL");
                DglDisplayAlert errorm0790 = new DglDisplayAlert(IFinResources.esig_iconfirm_fail_title, descriptionM0602, IFinResources.ifin_canceltext, IFinResources.esig_iconfirm_tryagin, 300);
                DglDisplayAlert.Show(this, errorm0790);
                errorm0790.BtnRightClicked += GoToIConfirmChannel_BtnRightClicked;
                errorm0790.BtnLeftClicked += CancelApplication_DropLeadTelesale_BtnLeftClicked;
            }
            else if (result.ErrorCode.ToUpper() == "M0757")
            {
                IFinHelper.TagPostEvent("fail Accept Consent on IDP & Agent", "FAIL");

                // The alert title comes from the first entry of the LOV list named after the code.
                // A null or empty list falls back to the generic failure title.
                List<string> errorM0757 = IFinHelper.GetListLovName("M0757");

                string ErrorTitle = errorM0757 != null && errorM0757.Count() > 0 ? errorM0757[0] : IFinResources.esig_iconfirm_fail_title;

                DglDisplayAlert errorm0757 = new DglDisplayAlert(ErrorTitle, descriptionM0602, IFinResources.ifin_canceltext, IFinResources.esig_iconfirm_tryagin, 300);
                DglDisplayAlert.Show(this, errorm0757);
                errorm0757.BtnRightClicked += GoToIConfirmChannel_BtnRightClicked;
                errorm0757.BtnLeftClicked += CancelApplication_DropLeadTelesale_BtnLeftClicked;
            }
            else if (result.ErrorCode.ToUpper() == "M0758")
            {
                IFinHelper.TagPostEvent("Out of service", "FAIL");

                List<string> errorM0758 = IFinHelper.GetListLovName("M0758");

                // Same lookup as M0757, except the fallback title is a fixed string instead of a
                // resource.
                string ErrorTitle = errorM0758 != null && errorM0758.Count() > 0 ? errorM0758[0] : "ผู้ให้บริการที่ท่านเลือกปิดให้บริการชั่วคราว";

                DglDisplayAlert errorm0758 = new DglDisplayAlert(ErrorTitle, descriptionM0602, IFinResources.ifin_canceltext, IFinResources.esig_iconfirm_tryagin, 300);
                DglDisplayAlert.Show(this, errorm0758);
                errorm0758.BtnRightClicked += GoToIConfirmChannel_BtnRightClicked;
                errorm0758.BtnLeftClicked += CancelApplication_DropLeadTelesale_BtnLeftClicked;
            }

        }

        #region Event Handler

        /// <summary>
        /// Sets the page title used for tracking before posting the page view, so the view is
        /// recorded under that name. It then runs the polling loop unless one is already running.
        /// The finally block clears isPolling even if Loading throws.
        /// </summary>
        protected override async void OnAppearing()
        {
            //Change Tracking Name
            this.Title = "NDIDCountdown";
            IFinHelper.TagPostPageView(this);

            if (isPolling)
                return;

            isPolling = true;
            try
            {
                await Loading();
            }
            finally
            {
                isPolling = false;
            }

        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the page stays open while a request
        /// is pending.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Disable back button android
            return true;
        }


        /// <summary>
        /// Replaces this page with the unsuccessful page, passing a combined error code, its
        /// message and the signing-error title. The finally block closes the alert even when
        /// navigation scheduling fails.
        /// </summary>
        private void CancelApplication_BtnLeftClicked(object sender, EventArgs e)
        {
            try
            {
                ResultEntity resultError = new ResultEntity
                {
                    ErrorCode = "M9987_M0620_M0602",
                    ErrorMessage = IFinResources.error_message_m0602_m0620_m9987

                };
                string titleText = IFinResources.esig_errorsigned_title;
                Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultError, titleText), 1));
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                DglDisplayAlert.Close(this);
            }
        }

        /// <summary>
        /// Same flow as CancelApplication_BtnLeftClicked, but it passes the M0620/M0602 code,
        /// message and title.
        /// </summary>
        private void CancelApplication_DropLeadTelesale_BtnLeftClicked(object sender, EventArgs e)
        {
            try
            {
                ResultEntity resultError = new ResultEntity
                {
                    ErrorCode = "M0620_M0602",
                    ErrorMessage = IFinResources.esig_errorcode_m0602
                };
                string titleText = IFinResources.esig_title_errorcode_m0602;
                Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultError, titleText), 1));

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                DglDisplayAlert.Close(this);
            }
        }

        /// <summary>
        /// Switches the identification channel to iConfirm and saves the draft at save point 100.
        /// The assignment inside the argument also updates the lastSavePoint field. The iConfirm
        /// page opens only after a successful save. The outer try only covers scheduling the work
        /// on the UI thread, and the alert is closed immediately rather than after the save
        /// finishes.
        /// </summary>
        private void GoToIConfirmChannel_BtnRightClicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        bool nextStep = true;

                        if (nextStep == true)
                        {
                            IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.iconfirm;
                            nextStep = await IFinHelper.IFinSaveDraft(this, draftId: IFinModel.Instance.DraftId, lastSavePoint: this.lastSavePoint = 100, modelIFin: IFinSaveDraftModel.Instance);
                        }

                        if (nextStep == true)
                            await NavigationUtils.PushPageWithoutTabBar(this, new IConfirmPage());

                        // The waiting sign is removed on every path: here, in the catch block and
                        // again in the finally block.
                        FullWaitingSign.RemoveWaitingSign(this);

                    }
                    catch (Exception ex)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        Helper.DebugError(this, ex);
                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                DglDisplayAlert.Close(this);
            }
        }

        /// <summary>
        /// Opens a web page with a fixed address and an empty title in the in-app review page. The
        /// waiting sign is removed whether or not navigation throws.
        /// </summary>
        private async void FindNdidServicePointTapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                //Navigation page URL
                await NavigationUtils.PushPageWithoutTabBar(this, new ReviewTermPage { TitlePage = "", Uri = "https://www.bank.example/bank/th/PersonalBanking/DepositProducts/digital-services/i-confirm-service.html" });

                FullWaitingSign.RemoveWaitingSign(this);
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

        #endregion

    }
}
