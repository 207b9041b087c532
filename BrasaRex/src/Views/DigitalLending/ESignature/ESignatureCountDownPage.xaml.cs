/*
 * Shows a digital ID e-signature waiting page with a step bar, three instruction steps and a
 * countdown, and polls the request status until the request resolves. The constructor builds the
 * fixed parts and picks agent or self-service text and images by IsNdidAgent. OnAppearing runs the
 * Loading loop at most once at a time. The first successful poll creates the countdown view from
 * the returned time, an approval saves the draft and moves on, and an error closes the request and
 * routes by error code. An error may go to an unsuccess page, to a retry-or-cancel alert built by
 * ShowDisplayAlert, or to a generic error alert. The alert buttons either save the draft with the
 * iconfirm channel and open that page, or replace the stack with an unsuccess page.
 */
using BrasaRex.Abstracts;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.CustomView;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureCountDownPage : ContentPage
    {
        private bool isEnableButton = false;       
        /// <summary>
        /// Is true only when the draft flag equals true. It picks the service point text and images
        /// in InitialDisplay and is passed to the countdown view.
        /// </summary>
        public bool IsNdidAgent => IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent == true;
        /// <summary>
        /// Becomes true on the first successful poll. Before that each poll shows and removes the
        /// full-screen waiting sign, and after it later polls run without it and the countdown view
        /// is not built again.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Guards OnAppearing so that a page that appears again while the loop is still running
        /// does not start a second loop.
        /// </summary>
        private bool isPolling = false;
        /// <summary>
        /// Set once, on the first successful poll, as the moment the countdown ends. The M0602
        /// branch waits for it before showing the timeout alert.
        /// </summary>
        private DateTime timeOut;

        /// <summary>
        /// Each bound property below raises OnPropertyChanged in its setter so the XAML bindings
        /// refresh when InitialDisplay assigns it.
        /// </summary>
        private string titleText;
        public string TitleText
        {
            get => titleText;
            set
            {
                titleText = value;
                OnPropertyChanged(nameof(TitleText));
            }
        }
        public bool IsEnableButton
        {
            get => isEnableButton;
            set
            {
                isEnableButton = value;
                OnPropertyChanged(nameof(IsEnableButton));
            }
        }


        private string identifyMethodText;
        public string IdentifyMethodText
        {
            get => identifyMethodText;
            set
            {
                identifyMethodText = value;
                OnPropertyChanged(nameof(IdentifyMethodText));
            }
        }

        private ImageSource step1Image;
        public ImageSource Step1Image
        {
            get => step1Image;
            set
            {
                step1Image = value;
                OnPropertyChanged(nameof(Step1Image));
            }
        }
        private ImageSource step2Image;
        public ImageSource Step2Image
        {
            get => step2Image;
            set
            {
                step2Image = value;
                OnPropertyChanged(nameof(Step2Image));
            }
        }
        private ImageSource step3Image;
        public ImageSource Step3Image
        {
            get => step3Image;
            set
            {
                step3Image = value;
                OnPropertyChanged(nameof(Step3Image));
            }
        }

        private string step1Text;
        public string Step1Text
        {
            get => step1Text;
            set
            {
                step1Text = value;
                OnPropertyChanged(nameof(Step1Text));
            }
        }

        private string step2Text;
        public string Step2Text
        {
            get => step2Text;
            set
            {
                step2Text = value;
                OnPropertyChanged(nameof(Step2Text));
            }
        }
        private string step3Text;
        public string Step3Text
        {
            get => step3Text;
            set
            {
                step3Text = value;
                OnPropertyChanged(nameof(Step3Text));
            }
        }

        /// <summary>
        /// Save point sent with the draft save on approval. The iconfirm retry path sends 99
        /// instead.
        /// </summary>
        private int lastSavePoint = 16;

        /// <summary>
        /// Holds the UpdatedDate of the first successful status result. Only its Minute and Second
        /// parts are read, to build timeOut.
        /// </summary>
        private DateTime? leftTime = default(DateTime);

        /// <summary>
        /// Loop condition for Loading. Only the value true keeps polling, and every branch that
        /// ends the flow sets it to false.
        /// </summary>
        private bool? checkRequestStatus = true;

        public ESignatureCountDownPage()
        {
            // Must run first, because StackStatusBar, stackPhone and the other named elements used
            // below are created by the XAML load.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Six steps with step 4 current. Steps 1 to 4 are marked active and 5 and 6 inactive.
            Add_StepBarControl(6, 4, DigitalLending.Custom.StepBarControl.StyleType.ActiveChecked);

            var view = new PhoneCallView();
            stackPhone.Children.Add(view);

            // Fills the bound texts and images once. IsNdidAgent is read here, so a later change
            // to the draft flag does not change this page.
            InitialDisplay();
        }
        /// <summary>
        /// Builds one DataModel per step from 1 to totalStep, adds the step bar control to
        /// StackStatusBar, and adds a 10-unit spacer under it.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, DigitalLending.Custom.StepBarControl.StyleType styleX)
        {
            var list = new System.Collections.Generic.List<DigitalLending.Custom.StepBarControl.DataModel>();
            // Every step gets this same title text. Only the number and the active and current
            // flags differ.
            string textTitle = IFinResources.ifinconfirminformation_regis_confirm_button;
            for (int i = 1; i <= totalStep; i++)
            {
                // For totalStep 6 and iActive 4, step 3 is active but not current, step 4 is
                // active and current, and step 5 is neither. The "{0:#}" format turns i = 3 into
                // "3".
                list.Add(new DigitalLending.Custom.StepBarControl.DataModel()
                {
                    IsActive = i <= iActive ? true : false,
                    IsCurrentStep = i == iActive ? true : false,
                    DisplayNumber = string.Format("{0:#}", (i)),
                    DisplayTitle = textTitle
                });
            }
            StackStatusBar.Children.Add(new DigitalLending.Custom.StepBarControl(list, styleX));
            StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
        }

        /// <summary>
        /// Chooses between two sets of texts and step images. The agent or service point set is
        /// used when IsNdidAgent is true, and the self-service set otherwise. Both sets share the
        /// same third step image.
        /// </summary>
        private void InitialDisplay()
        {
            if (IsNdidAgent)
            {
                TitleText = IFinResources.esig_ndidv5_ByServicePoint_TitleText;
                IdentifyMethodText = IFinResources.esig_ndidv5_ByServicePoint_Method;
                Step1Text = IFinResources.esig_ndidv5_ByServicePoint_Step1;
                Step2Text = IFinResources.esig_ndidv5_ByServicePoint_Step2;
                Step3Text = IFinResources.esig_ndidv5_ByServicePoint_Step3;

                Step1Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.ndid_agent_step1.png");
                Step2Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.ndid_agent_step2.png");
                Step3Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.nationaldigitalid_step3.png");


            }
            else
            {
                TitleText = IFinResources.esig_confirmwithintime;
                IdentifyMethodText = IFinResources.esig_nationaldigitalid_part3;
                Step1Text = IFinResources.esig_nationaldigitalid_part4;
                Step2Text = IFinResources.esig_nationaldigitalid_part5;
                Step3Text = IFinResources.esig_nationaldigitalid_part6;

                Step1Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.nationaldigitalid_step1.png");
                Step2Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.nationaldigitalid_step2.png");
                Step3Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.nationaldigitalid_step3.png");
            }
        }

        /// <summary>
        /// Polls the request status every 5 seconds until checkRequestStatus is set to false. The
        /// first successful response builds the countdown, an approval saves the draft and moves
        /// on, and any error ends the loop after one closing action. OnAppearing starts it and
        /// awaits it, and does not start it again while a loop is running.
        /// </summary>
        private async Task Loading()
        {
            // Each pass checks the status once, acts on the result, then waits 5 seconds. The wait
            // also follows the pass that sets checkRequestStatus to false, so the loop ends about
            // 5 seconds after its final action.
            while (checkRequestStatus == true)
            {
                if (isLoaded == false)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                }
                // The status is looked up with the transaction ID and GUID from the saved e-sign
                // data and the RP reference number held in IFinModel.
                var resultCheckRequestStatus = await PrinoMex.Current.Connection.IFinESignatureCheckRequestStatus(
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                    IFinModel.Instance.IFinESignatureRPReferenceNumber
                    );
                if (isLoaded == false)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }

                // On any error the open digital ID request is closed first, then exactly one
                // branch chooses what the user sees. Every branch stops the loop.
                if (resultCheckRequestStatus.IsError())
                {
                    await IFinHelper.CloseRequestNDIDAsync(this);

                    // Replaces a null IsUnsuccessPage with false on the result object itself, then
                    // tests it. The same result object is handed to the unsuccess page.
                    if ((resultCheckRequestStatus.IsUnsuccessPage = resultCheckRequestStatus.IsUnsuccessPage ?? false) == true)
                    {
                        checkRequestStatus = false;
                        // Navigation is queued on the main thread because this loop continues on
                        // whatever context the awaited calls resume on.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultCheckRequestStatus), 1);
                        });
                    }
                    else if (resultCheckRequestStatus.ErrorCode.ToUpper() == "M9987"
                        || resultCheckRequestStatus.ErrorCode.ToUpper() == "M0620"
                        || resultCheckRequestStatus.ErrorCode.ToUpper() == "M0757"
                        || resultCheckRequestStatus.ErrorCode.ToUpper() == "M0758"
                        || resultCheckRequestStatus.ErrorCode.ToUpper() == "M0790"
                        )
                    {
                        checkRequestStatus = false;
                        ShowDisplayAlert(resultCheckRequestStatus);
                    }
                    else if (resultCheckRequestStatus.ErrorCode.ToUpper() == "M0602")
                    {
                        /* Timeout popup appear when application countdown down to zero second also.
                        And not spaming API while waiting. */
                        while (timeOut.Subtract(DateTime.Now) is var timeLeft && !(timeLeft.Minutes <= 0 && timeLeft.Seconds <= 1))
                        {
                            await Task.Delay(1000);
                        };
                        checkRequestStatus = false;
                        ShowDisplayAlert(resultCheckRequestStatus);
                    }
                    else
                    {
                        // Any other error code stops polling and shows the shared error alert.
                        checkRequestStatus = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, resultCheckRequestStatus,false);
                        });

                    }
                }
                else
                {
                    if (isLoaded == false)
                    {
                        isLoaded = true;
                        // The Minute and Second of UpdatedDate become the remaining time, and its
                        // hour and date are ignored. For example, a value with minute 4 and second
                        // 30 sets timeOut to now plus 4 minutes 30 seconds.
                        this.leftTime = resultCheckRequestStatus.UpdatedDate;
                        timeOut =
                            DateTime.Now.AddMinutes(leftTime.Value.Minute)
                            .AddSeconds(leftTime.Value.Second);

                        // The countdown view gets the agent flag and both reference numbers. It
                        // uses timeOut as both its due date and its timeout.
                        DglNDIDCountDown ccc = new DglNDIDCountDown(this.IsNdidAgent, IFinModel.Instance.IFinESignatureFenlarexReferenceNumber, IFinModel.Instance.IFinESignatureRPReferenceNumber);
                        ccc.IDPDueDate = timeOut;
                        ccc.IDPTimeout = timeOut;
                        stackTimer.Children.Add(ccc);
                    }

                    // Matches "approved" in any letter case. Any other value keeps the loop
                    // running.
                    if ("approved".Equals(resultCheckRequestStatus.ResultValue, StringComparison.OrdinalIgnoreCase))
                    {
                        checkRequestStatus = false;
                        FullWaitingSign.ShowWaitingSign(this);

                        // Navigation to the loan confirmation page happens only if the draft save
                        // succeeds. The waiting sign is removed either way, and polling stays
                        // stopped.
                        if (await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureConfirmApplyLoanPage());
                            });
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else
                    {
                        checkRequestStatus = true;
                    }
                }

                await Task.Delay(5000); // 5
            }
        }

        /// <summary>
        /// Builds a two-button alert for the five codes Loading sends here, matching the error code
        /// in upper case. Any other code shows nothing.
        /// </summary>
        private void ShowDisplayAlert(ResultEntity result)
        {
            switch (result.ErrorCode.ToUpper())
            {
                case "M9987":
                    {
                        // Each case posts its own tracking tag before building the alert. The
                        // title, message and button texts are shared by most cases.
                        IFinHelper.TagPostEvent("FailIdPReject", "FAIL");
                        string title = IFinResources.esig_iconfirm_fail_title;
                        // The server message is shown when present, and the generic identify error
                        // otherwise.
                        string message = result.ErrorMessage ?? IFinResources.esig_ndid_identify_error;
                        string left = IFinResources.ifin_canceltext;
                        string right = IFinResources.esig_iconfirm_tryagin;
                        
                        var dglconfirm = new DglDisplayAlert(title, message, left, right, 300);
                        DglDisplayAlert.Show(this, dglconfirm);

                        // M9987 is the only case whose cancel button goes to
                        // CancelApplication_BtnLeftClicked. The other four use the
                        // DropLeadTelesale handler.
                        dglconfirm.BtnRightClicked += (s,e)=>GoToIConfirmChannel_BtnRightClicked(s,e);
                        dglconfirm.BtnLeftClicked += (s, e) => CancelApplication_BtnLeftClicked(s, e);

                    }
                    break;
                case "M0620":
                    {
                        IFinHelper.TagPostEvent("FailIdPReject", "FAIL");
                        string title = IFinResources.esig_iconfirm_fail_title;
                        string message = result.ErrorMessage ?? IFinResources.esig_ndid_identify_error;

                        string left = IFinResources.ifin_canceltext;
                        string right = IFinResources.esig_iconfirm_tryagin;

                        var dglconfirm = new DglDisplayAlert(title, message, left, right, 300);
                        DglDisplayAlert.Show(this, dglconfirm);
                        dglconfirm.BtnRightClicked += (s, e) => GoToIConfirmChannel_BtnRightClicked(s, e);
                        dglconfirm.BtnLeftClicked += (s,e) => CancelApplication_DropLeadTelesale_BtnLeftClicked(s, e);
                    }
                      break;
                case "M0602":
                    {
                        IFinHelper.TagPostEvent("FailRPTimeOut", "FAIL");
                        string title = IFinResources.esig_iconfirm_fail_title;
                        string message = result.ErrorMessage ?? IFinResources.esig_ndid_identify_error;
                        string left = IFinResources.ifin_canceltext;
                        string right = IFinResources.esig_iconfirm_tryagin;

                        var dglconfirm = new DglDisplayAlert(title, message, left, right, 300);
                        DglDisplayAlert.Show(this, dglconfirm);
                        dglconfirm.BtnRightClicked += (s, e) => GoToIConfirmChannel_BtnRightClicked(s, e);
                        dglconfirm.BtnLeftClicked += (s, e) => CancelApplication_DropLeadTelesale_BtnLeftClicked(s, e);
                    }
                        break;
                case "M0790":
                    {
                        IFinHelper.TagPostEvent("FailRPTimeOut", "FAIL");
                        string title = IFinResources.esig_iconfirm_fail_title;
                        string message = result.ErrorMessage ?? IFinResources.esig_ndid_identify_error;
                        string left = IFinResources.ifin_canceltext;
                        string right = IFinResources.esig_iconfirm_tryagin;

                        var dglconfirm = new DglDisplayAlert(title, message, left, right, 300);
                        DglDisplayAlert.Show(this, dglconfirm);
                        dglconfirm.BtnRightClicked += (s, e) => GoToIConfirmChannel_BtnRightClicked(s, e);
                        dglconfirm.BtnLeftClicked += (s, e) => CancelApplication_DropLeadTelesale_BtnLeftClicked(s, e);
                    }
                        break;
                case "M0757":
                    {
                        IFinHelper.TagPostEvent("fail Accept Consent on IDP & Agent", "FAIL");

                        // The alert title is the first list-of-values name for the code when that
                        // list has entries, and the generic fail title otherwise.
                        var lstName = IFinHelper.GetListLovName("M0757");
                        string title = (lstName != null && lstName.Count() > 0) ? lstName[0] : IFinResources.esig_iconfirm_fail_title;
                        string message = result.ErrorMessage ?? IFinResources.esig_ndid_identify_error;
                        string left = IFinResources.ifin_canceltext;
                        string right = IFinResources.esig_iconfirm_tryagin;

                        var dglconfirm = new DglDisplayAlert(title, message, left, right, 300);
                        DglDisplayAlert.Show(this, dglconfirm);
                        dglconfirm.BtnRightClicked += (s, e) => GoToIConfirmChannel_BtnRightClicked(s, e);
                        dglconfirm.BtnLeftClicked += (s, e) => CancelApplication_DropLeadTelesale_BtnLeftClicked(s, e);
                    }
                        break;
                case "M0758":
                    {
                        IFinHelper.TagPostEvent("Out of service", "FAIL");

                        var lstName = IFinHelper.GetListLovName("M0758");
                        // Same lookup as M0757, but with its own fixed fallback title text.
                        string title = (lstName != null && lstName.Count() > 0) ? lstName[0] : "ผู้ให้บริการที่ท่านเลือกปิดให้บริการชั่วคราว";
                        string message = result.ErrorMessage ?? IFinResources.esig_ndid_identify_error;
                        string left = IFinResources.ifin_canceltext;
                        string right = IFinResources.esig_iconfirm_tryagin;

                        var dglconfirm = new DglDisplayAlert(title, message, left, right, 300);
                        DglDisplayAlert.Show(this, dglconfirm);
                        dglconfirm.BtnRightClicked += (s, e) => GoToIConfirmChannel_BtnRightClicked(s, e);
                        dglconfirm.BtnLeftClicked += (s, e) => CancelApplication_DropLeadTelesale_BtnLeftClicked(s, e);
                    }
                        break;
            }
        }
        /// <summary>
        /// Sets the page title and posts a page-view tag on every appearance. It then awaits
        /// Loading unless a loop is already running. After the loop has ended, checkRequestStatus
        /// stays false, so a later call returns from Loading at once.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.Title = "NDIDCountdown";
            IFinHelper.TagPostPageView(this);
            if (!isPolling)
            {
                isPolling = true;
                try
                {
                    await Loading();
                }
                finally
                {
                    // Cleared in finally so the guard is released even if Loading throws.
                    isPolling = false;
                }
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the user can leave only through the
        /// flows on this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Cancel handler for M9987. It sends the user to an unsuccess page using a locally built
        /// result that has a combined error code, a fixed message and the signing-error title.
        /// </summary>
        private void CancelApplication_BtnLeftClicked(object sender, EventArgs e)
        {
            try
            {
                var result = new ResultEntity() 
                {
                    ErrorCode = "M9987_M0620_M0602",
                    ErrorMessage = IFinResources.error_message_m0602_m0620_m9987
                };

                var titleText = IFinResources.esig_errorsigned_title;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, titleText), 1);
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Closes the alert whether or not building the page failed. The queued navigation
                // is not awaited here.
                DglDisplayAlert.Close(this);
            }
        }

        /// <summary>
        /// Cancel handler for the other four alert codes. It works the same way as
        /// CancelApplication_BtnLeftClicked, but with the M0602 code, message and title.
        /// </summary>
        private void CancelApplication_DropLeadTelesale_BtnLeftClicked(object sender, EventArgs e)
        {
            try
            {
                var result = new ResultEntity()
                {
                    ErrorCode = "M0620_M0602",
                    ErrorMessage = IFinResources.esig_errorcode_m0602
                };

                var titleText = IFinResources.esig_title_errorcode_m0602;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, titleText), 1);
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
        /// Retry handler. On the main thread it sets the identification channel to iconfirm, saves
        /// the draft with save point 99, and opens the iConfirm page only if the save returned
        /// true.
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
                            // Starts as true, so the draft save always runs and its result decides
                            // the navigation.
                            bool isOK = true;
                            // save draft
                            if (isOK)
                            {
                                // The channel is set before saving so that the saved draft carries
                                // iconfirm.
                                IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.iconfirm;
                                isOK = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId,
                                    99, IFinSaveDraftModel.Instance);
                            }

                            if (isOK)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.DigitalLending.ESignature.IConfirm.ESignatureIConfirmPage());
                            }

                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        catch (Exception ex)
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            Helper.DebugError(this, ex);
                        }
                        finally
                        {
                            // The waiting sign is removed on success, on error and again in
                            // finally, so it never stays on screen.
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
                // Closes the alert right after queuing the work, without waiting for the save or
                // the navigation.
                DglDisplayAlert.Close(this);

            }
        }

        /// <summary>
        /// Opens the review page with an empty title and a fixed web address. The waiting sign is
        /// removed after the push, and again in finally if the push throws.
        /// </summary>
        private async void FindNdidServicePointTapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                await NavigationUtils.PushPageWithoutTabBar(this, new ReviewTermPage
                {
                    TitlePage = "",
                    Uri = @"https://www.bank.example/bank/th/PersonalBanking/DepositProducts/digital-services/i-confirm-service.html"
                });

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

    }
}
