/*
 * Shows a risk-disclosure document in a web view and keeps the Next button disabled until the user
 * scrolls to the bottom of it. The constructor takes the document address and the application
 * info, and the info's WayChoose sets both the button caption and what pressing Next does.
 * Pressing Next stamps the info with a CRC-16 checksum. For account opening it then requests an
 * OTP reference and opens the OTP confirmation page; for every other way it submits the info
 * directly and navigates based on the result. The waiting sign and the button's enabled state are
 * shared by these paths, and each completion path restores them.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;

using Xamarin.Essentials;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Views.MFAO.NewSuit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSuitRiskDoc : ContentPage
    {
        public string link { get; set; }
        public int sol { get; set; }
        private NewSuitWayChooseType WayChoose { get; set; }
        /// <summary>
        /// Holds the result of the most recent direct submit and is overwritten on each Next press
        /// outside account opening.
        /// </summary>
        ResultEntity UpdateRiskAnswer = new ResultEntity();
        MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
        /// <summary>
        /// Rebuilt from scratch on every CallOTP call, so answers from an earlier attempt are not
        /// carried over.
        /// </summary>
        private List<string> RiskAnswerText { get; set; } = new List<string>();
        public NewSuitRiskDoc(string link, MFAOInfoEntity MFAOInfo)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.link = link;
            this.sol = sol;
            this.MFAOInfo = MFAOInfo;
            this.WayChoose = MFAOInfo.WayChoose;
            webview.Uri = link;

            // Only WebView_ScrolledToBottom enables the button before the first press, so the user
            // has to reach the end of the document first.
            btnNext.IsEnabled = false;

            // Account opening keeps the caption set in XAML; every other way ends on this page, so
            // the button reads Done.
            if (WayChoose != NewSuitWayChooseType.OpenAccount)
            {
                btnNext.Text = StringResources.button_DONE;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        async void btnClose_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The analytics event is posted before any work starts, so it is recorded even if
                // the later steps fail.
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfResultNext", "Y");

                // Disabling the button blocks a second press while the request runs; each
                // completion path turns it back on.
                this.btnNext.IsEnabled = false;
                FullWaitingSign.ShowWaitingSign(this);
                // The body runs later on the main thread, so its exceptions reach the inner catch
                // and not the outer one, which only covers the steps up to scheduling.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                    // Generate CRC

                    MFAOInfo.MFAOCode = BrasaRex.Services.ChecksumUtils.CalcCRC16(JsonConvert.SerializeObject(MFAOInfo) + "MFAO",0x1021,0xFFFF);

                    // The checksum above uses polynomial 0x1021 with start value 0xFFFF over the
                    // serialized info plus a fixed suffix, and it is set before both the OTP
                    // request and the direct update.
                    if (WayChoose == NewSuitWayChooseType.OpenAccount)
                    {
                        // CallOTP returns as soon as its background request is started; it handles
                        // the waiting sign and the button itself when the request finishes.
                        CallOTP();
                    }
                    else
                    {

                        UpdateRiskAnswer = await PrinoMex.Current.Connection.UpdateNewSuit(MFAOInfo);

                       

                        // A non-null result without an error counts as success, and the
                        // destination then depends on WayChoose.
                        if (UpdateRiskAnswer != null && !UpdateRiskAnswer.IsError())
                        {

                            if (WayChoose == NewSuitWayChooseType.SellBuy)
                            {
                                // Buy and sell return to the transfer page already on the
                                // navigation stack instead of pushing a new one.
                                await NavigationUtils.PopToPage<Transfer.TransferPage>(Application.Current.MainPage.Navigation);
                            }
                            else if (WayChoose == NewSuitWayChooseType.MyAccont)
                            {
                                NavigationUtils.GoToOverviewPage();
                            }
                            else
                            {
                                // Any remaining way loads the landing graph data first, because
                                // the overview menu page is built from it.
                                var graphEntity = new GraphEntity();
                                graphEntity = await PrinoMex.Current.Connection.GetGraphLandingDataMain();


                                var page = new MutualFundNewOverviewMenu(graphEntity);

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, page, 1);
                                });

                            }
                        }
                        else if (UpdateRiskAnswer != null && UpdateRiskAnswer.ErrorCode == "M0740")
                        {
                            // For error code M0740 the server's own message is shown, and
                            // navigation happens only if the alert returns true.
                            var OKalert = await CustomActionAlert.DisplayAlerts(null, UpdateRiskAnswer.ErrorMessage, RegisterResources.OK);

                            if (OKalert)
                            {
                                if (WayChoose == NewSuitWayChooseType.MyAccont)
                                {
                                    NavigationUtils.GoToMyAccountsPage(null);
                                }
                                else
                                {
                                    NavigationUtils.GoToOverviewPage();
                                }
                            }
                        }
                        else
                        {
                            // A null result or any other error code leads to the unsuccessful
                            // page.
                            var page = new NewSuitUnsuccessPage();
                            await NavigationUtils.PushAndRemoveNavigationStack(this, page, 1);
                        }

                        // Restores the UI for the direct-submit path once its navigation has
                        // finished.
                        FullWaitingSign.RemoveWaitingSign(this);
                        this.btnNext.IsEnabled = true;
                    }

                    FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the scheduled work restores the waiting sign and the
                        // button before the error dialog appears.
                        FullWaitingSign.RemoveWaitingSign(this);
                        this.btnNext.IsEnabled = true;
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    }
                });

            }
            catch (Exception)
            {
                // Only failures raised before the main-thread work is scheduled land here.
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }

        /// <summary>
        /// Collects the sixteen risk answer texts in order, then requests an OTP reference for the
        /// user; the callback handed to the OTP page carries both the texts and the info.
        /// </summary>
        private void CallOTP()
        {
            try
            {
                RiskAnswerText = new List<string>();
                RiskAnswerText.Add(MFAOInfo.RiskAnsText1);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText2);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText3);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText4);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText5);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText6);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText7);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText8);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText9);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText10);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText11);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText12);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText13);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText14);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText15);
                RiskAnswerText.Add(MFAOInfo.RiskAnsText16);

                var callback = new NewSuitConfirmOTPCallback(RiskAnswerText, MFAOInfo);

                MFConfirmOTPNewPage OTPPage;

                FullWaitingSign.ShowWaitingSign(this);
                // The request runs off the UI thread so the page stays responsive, and its result
                // is handled back on the main thread.
                _ = Task.Run(async () => 
                {
                    ResultEntity OTPResult = null;
                    try
                    {
                        OTPResult = await PrinoMex.Current.Connection.GetOTPRefByUsername(MFAOInfo);
                    }
                    catch (Exception)
                    {
                        // A failed request is handled below the same as a null result.
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A positive result opens the OTP page, which receives ResultValue as its
                        // reference, and logs a page view.
                        if (OTPResult != null && OTPResult.Result)
                        {
                            if (PrinoMex.Current.Language == "th")
                            {
                                OTPPage = new MFConfirmOTPNewPage(MFAOResources.btnBack, MFAOResources.txtOTP, OTPResult.ResultValue, callback, MFOTPBox.OTPFlow.Normal);
                            }
                            else
                            {
                                OTPPage = new MFConfirmOTPNewPage(MFAOResources.btnBack, MFAOResources.txtOTP, OTPResult.ResultValue, callback, MFOTPBox.OTPFlow.Normal);
                            }

                            await NavigationUtils.PushPageWithoutTabBar((VisualElement)this, OTPPage);
                            PrinoMex.Current.PostPageView("confirmOTP", "ApplyMf");
                        }
                        else if (OTPResult != null && OTPResult.IsUnsuccessPage == true)
                        {
                            // A result flagged as an unsuccessful page opens the error page with
                            // the server's message and logs a failure event.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(OTPResult.ErrorMessage));
                                PrinoMex.Current.PostEvent("ApplyMf", "ApplyMfResultFail", OTPResult.ErrorMessage);
                            });
                        }
                        else
                        {
                            // Any other outcome, including a failed request with a null result,
                            // shows the generic session-state alert.
                            Device.BeginInvokeOnMainThread(async () => { await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK); });
                        }

                        // These lines run as soon as the nested main-thread actions are queued,
                        // without waiting for them to finish.
                        FullWaitingSign.RemoveWaitingSign(this);
                        this.btnNext.IsEnabled = true;
                    });

                });
                
                
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Enables Next once the web view reports that it has been scrolled to the bottom.
        /// </summary>
        void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            try
            {
                btnNext.IsEnabled = true;
            }
            catch (Exception ex)
            {

            }
        }
    }
}
