/*
 * Code-behind for the mutual fund overview page. It draws a portfolio allocation chart and a list
 * of account views from a MutualFundPortfolioViewModel, which it takes from the BindingContext and
 * listens to for property changes. On its first appearance it checks on the main thread whether
 * the customer's suitability assessment needs attention. Three tap handlers each run their service
 * calls on a background task and then marshal dialogs and page pushes back to the main thread.
 * These handlers cover the robo-advisor walkthrough, mutual fund account opening and a new
 * suitability assessment. Each shows a full-page waiting sign around its work.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SkiaSharp;

using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.ViewModels;
using BrasaRex.Views.MFAO.NewSuit;
using BrasaRex.Views.MFAO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Robo;

using Newtonsoft.Json;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundOverview : ContentPage
    {
        #region Object
        /// <summary>
        /// Set by MFAO_Tapped from JSON entries in the account-opening check and passed to the
        /// terms page callback; as fields they keep the values of an earlier tap when a later
        /// response lacks the entry.
        /// </summary>
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public MFAOFullAddress FullAddress;
        public static bool MainWay = false;
        /// <summary>
        /// Shared by MainLoadForm and NewSuit_Tapped, which write the customer's name and the entry
        /// route into it before pushing an assessment page.
        /// </summary>
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
        public MFAOInfoEntity transaction = new MFAOInfoEntity();
        /// <summary>
        /// Holds the latest result of CheckNewSuitExpire from MainLoadForm.
        /// </summary>
        public ResultEntity SuitExpire = new ResultEntity();
        #endregion
        #region variable
        /// <summary>
        /// Set from the BindingContext; OnAppearing calls into it, so a binding context must be
        /// assigned before the page appears.
        /// </summary>
        MutualFundPortfolioViewModel _vm;
        /// <summary>
        /// Cleared on the main thread once MainLoadForm has been started, so the suitability check
        /// runs on the first appearance and not on later ones.
        /// </summary>
        bool IsFirstLoad { get; set; } = true;
        #endregion

        /// <summary>
        /// One colour per asset class; the same colour marks a slice whether the chart shows real
        /// weights or the all-zero placeholder.
        /// </summary>
        SKColor fixedIncomeLocalColor = new SKColor(84, 145, 246);
        SKColor fixedIncomeForeignColor = new SKColor(28, 59, 124);
        SKColor equityLocalColor = new SKColor(254, 197, 0);
        SKColor equityForeignColor = new SKColor(255, 157, 37);
        SKColor alternativeColor = new SKColor(213, 33, 33);
        /// <summary>
        /// Last account-opening check; the main-thread callbacks in MFAO_Tapped read it after the
        /// background task has set it.
        /// </summary>
        private ResultList checkList { get; set; }
        /// <summary>
        /// Captured once when the page is built; MFAO_Tapped uses this field while the other
        /// handlers read PrinoMex.Current.Connection afresh on each tap.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        #region Constructer
        public MutualFundOverview()
        {
            // The AO switch only hides the account-opening button grid; MFAO_Tapped itself does
            // not check the switch.
            InitializeComponent();
            if (!PrinoMex.IsEnableAO)
            {
                MFAOButtonGrid.IsVisible = false;
            }
            BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();

            // The page draws its own header over the cover image instead of the navigation bar.
            NavigationPage.SetHasNavigationBar(this, false);

            // Bind the page to the model for the bindings to work.
            BindingContextChanged += Handle_BindingContextChanged;
        }

        public MutualFundOverview(string accNo)
        {
            // Builds the page the same way as the parameterless constructor; the account number
            // argument is not stored.
            InitializeComponent();
            if (!PrinoMex.IsEnableAO)
            {
                MFAOButtonGrid.IsVisible = false;
            }
            BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();

            NavigationPage.SetHasNavigationBar(this, false);

            // Bind the page to the model for the bindings to work.
            BindingContextChanged += Handle_BindingContextChanged;
        }

        void Handle_BindingContextChanged(object sender, EventArgs e)
        {
            // The cast yields null for any other context type, and the next line then throws.
            _vm = BindingContext as MutualFundPortfolioViewModel;

            // set data
            _vm.PropertyChanged += (sender2, e2) =>
            {
                // Only RoboEntity and MFAccounts changes are handled; other property names are
                // ignored.
                if (e2.PropertyName == nameof(MutualFundPortfolioViewModel.RoboEntity))
                {
                    if (_vm.RoboEntity != null)
                    {
                        // bind data
                        var fixedIncomeLocal = PrinoMex.Current.Language == "en" ? _vm.RoboEntity.FixedIncomeLocalEN : _vm.RoboEntity.FixedIncomeLocalTH;
                        var fixedIncomeForeign = PrinoMex.Current.Language == "en" ? _vm.RoboEntity.FixedIncomeForeignEN : _vm.RoboEntity.FixedIncomeForeignTH;
                        var equityLocal = PrinoMex.Current.Language == "en" ? _vm.RoboEntity.EquityLocalEN : _vm.RoboEntity.EquityLocalTH;
                        var equityForeign = PrinoMex.Current.Language == "en" ? _vm.RoboEntity.EquityForeignEN : _vm.RoboEntity.EquityForeignTH;
                        var alternative = PrinoMex.Current.Language == "en" ? _vm.RoboEntity.AlternativeEN : _vm.RoboEntity.AlternativeTH;
                        List<ChartItem> chartItemList = new List<ChartItem>();
                        // With a positive portfolio value, the chart gets one slice per asset
                        // class whose weight is above zero. A null or zero weight leaves its class
                        // out of the chart and the legend.
                        if (_vm.RoboEntity.PortfolioValue != null && _vm.RoboEntity.PortfolioValue > 0)
                        {
                            if (_vm.RoboEntity.PortfolioValue > 0)
                            {
                                // Row 2 grows to 50 to make room for the portfolio label, which is
                                // only shown when there is a value.
                                this.graphContainer.RowDefinitions[2].Height = new GridLength(50);
                                portfolioLabel.IsVisible = true;
                                // Null weights become 0, so they fail the > 0 tests below and
                                // produce no slice.
                                decimal fixedIncomeLocalValue = _vm.RoboEntity.FixedIncomeLocal != null ? (decimal)_vm.RoboEntity.FixedIncomeLocal : 0;
                                decimal fixedIncomeForeignValue = _vm.RoboEntity.FixedIncomeForeign != null ? (decimal)_vm.RoboEntity.FixedIncomeForeign : 0;
                                decimal equityLocalValue = _vm.RoboEntity.EquityLocal != null ? (decimal)_vm.RoboEntity.EquityLocal : 0;
                                decimal equityForeignValue = _vm.RoboEntity.EquityForeign != null ? (decimal)_vm.RoboEntity.EquityForeign : 0;
                                decimal alternativeValue = _vm.RoboEntity.Alternative != null ? (decimal)_vm.RoboEntity.Alternative : 0;
                                if (fixedIncomeLocalValue > 0)
                                {
                                    // The label rounds to one decimal with halves away from zero,
                                    // and G29 drops trailing zeros. For example, 33.35 becomes
                                    // "33.4%" and 25.00 becomes "25%".
                                    chartItemList.Add(new ChartItem((float)fixedIncomeLocalValue){DisplayValueLabel = Math.Round(fixedIncomeLocalValue, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = fixedIncomeLocal, Color = fixedIncomeLocalColor});
                                }
                                if (fixedIncomeForeignValue > 0)
                                {
                                    chartItemList.Add(new ChartItem((float)fixedIncomeForeignValue){DisplayValueLabel = Math.Round(fixedIncomeForeignValue, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = fixedIncomeForeign, Color = fixedIncomeForeignColor});
                                }
                                if (equityLocalValue > 0)
                                {
                                    chartItemList.Add(new ChartItem((float)equityLocalValue){DisplayValueLabel = Math.Round(equityLocalValue, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = equityLocal, Color = equityLocalColor});
                                }
                                if (equityForeignValue > 0)
                                {
                                    chartItemList.Add(new ChartItem((float)equityForeignValue){DisplayValueLabel = Math.Round(equityForeignValue, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = equityForeign, Color = equityForeignColor});
                                }
                                if (alternativeValue > 0)
                                {
                                    chartItemList.Add(new ChartItem((float)alternativeValue){DisplayValueLabel = Math.Round(alternativeValue, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = alternative, Color = alternativeColor});
                                }
                            }
                        }
                        else
                        {
                            // For a null or zero portfolio, row 2 shrinks to 10. All five classes
                            // are added with weight 0 and the label "0%", so the legend still
                            // lists every class.
                            this.graphContainer.RowDefinitions[2].Height = new GridLength(10);
                            chartItemList.Add(new ChartItem(0){DisplayValueLabel = Math.Round((double)0, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = fixedIncomeLocal, Color = fixedIncomeLocalColor});
                            chartItemList.Add(new ChartItem(0){DisplayValueLabel = Math.Round((double)0, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = fixedIncomeForeign, Color = fixedIncomeForeignColor});
                            chartItemList.Add(new ChartItem(0){DisplayValueLabel = Math.Round((double)0, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = equityLocal, Color = equityLocalColor});
                            chartItemList.Add(new ChartItem(0){DisplayValueLabel = Math.Round((double)0, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = equityForeign, Color = equityForeignColor});
                            chartItemList.Add(new ChartItem(0){DisplayValueLabel = Math.Round((double)0, 1, MidpointRounding.AwayFromZero).ToString("G29").Trim() + "%", DisplayTitleLabel = alternative, Color = alternativeColor});
                        }
                        // The chart is only assigned and shown once RoboEntity is non-null; until
                        // then Items stays null, which OnAppearing uses as its signal.
                        chartView.Items = chartItemList;
                        chartView.IsVisible = true;
                    }
                }
                else if (e2.PropertyName == nameof(MutualFundPortfolioViewModel.MFAccounts))
                {
                    // The panel is rebuilt from scratch so it mirrors the view model's list in
                    // order, with no views left over from the previous list.
                    stAccount.Children.Clear();
                    foreach (var x in _vm.MFAccounts)
                    {
                        stAccount.Children.Add(x);
                    }
                }
            };
        }
        #endregion
        #region Method
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A null Items means no RoboEntity has reached the chart yet, so the view model is
            // asked to load again on every appearance until one does.
            if (chartView.Items == null)
            {
                _vm.AppearingExecute();
            }

            if (IsFirstLoad)
            {
                // Loading only posts MainLoadForm to the main thread. Running it through Task.Run
                // lets OnAppearing return before the suitability check starts.
                Task.Run(Loading);
            }
        }
        private async Task Loading()
        {
            try
            {
                // MainLoadForm shows dialogs and pushes pages, so it must run on the main thread.
                // The flag is cleared in the same callback.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    IsFirstLoad = false;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        private async void MainLoadForm()
        {
            try
            {
                // The waiting sign stays up while any dialog below is open; it is removed only
                // after the awaited dialog or push completes.
                FullWaitingSign.ShowWaitingSign(this);
                SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(true);
                if (SuitExpire != null)
                {
                    // M0144 asks the user to confirm. OK starts a new assessment in Popup mode,
                    // using ResultID and ResultValue of the result as the first and last name.
                    // Cancel returns to the overview page.
                    if (SuitExpire.ErrorCode == "M0144")
                    {
                        bool answer = await DisplayAlert(MutualFundResources.SuitExpire_Header, MutualFundResources.SuitExpire_msg, RegisterResources.OK, RegisterResources.CANCEL);
                        if (answer)
                        {
                            MFAOInfo.Name = SuitExpire.ResultID;
                            MFAOInfo.Lastname = SuitExpire.ResultValue;
                            MFAOInfo.WayChoose = NewSuitWayChooseType.Popup;
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(MFAOInfo));
                        }
                        else
                        {
                            NavigationUtils.GoToOverviewPage();
                        }
                    }
                    else if (SuitExpire.ErrorCode == "M0740")
                    {
                        // M0740 shows the server message with a single OK button and returns to
                        // the overview page when the alert reports true.
                        bool answer = await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, RegisterResources.OK);
                        if (answer)
                        {
                            NavigationUtils.GoToOverviewPage();
                        }
                    }
                }
                else
                {
                    // A null result means the call gave no answer, which is reported as a session
                    // error. Any other error code falls through with no dialog.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                    });
                }
                // Not reached when an exception is thrown; the catch removes the waiting sign in
                // that case.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void Robo_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                // Gated by circuit breaker "33". The whole flow runs only when the check returns
                // true.
                if (PrinoMex.Current.isCircuitBreaker("33", this, true, "MENU"))
                {
                    Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        // The welcome content is requested with caseId from the notification
                        // result before either result is checked for an error.
                        RoboNotiEntity roboNoti = await PrinoMex.Current.Connection.CheckNotiRobo();
                        RoboContentWelcomeList robocontent = await PrinoMex.Current.Connection.GetContentWelcome(roboNoti.caseId);
                        // The waiting sign is removed before the main-thread callback runs, so it
                        // is gone by the time an error dialog or the walkthrough appears.
                        FullWaitingSign.RemoveWaitingSign(this);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // When both calls fail, only the notification error is shown.
                            if (roboNoti.IsError() || robocontent.IsError())
                            {
                                if (roboNoti.IsError())
                                {
                                    await ErrorUtils.ShowErrorDialog(this, roboNoti);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, robocontent);
                                }
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new RoboWalkthroughPage(robocontent));
                            }
                        });
                    });
                }

            }
            catch (Exception ex)
            {
            }


        }

        /// <summary>
        /// Gated by circuit breaker "31". Unlike the other handlers, it calls the connection
        /// captured when the page was built.
        /// </summary>
        private void MFAO_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (PrinoMex.Current.isCircuitBreaker("31", this, true, "MENU"))
                {
                    Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        try
                        {
                        checkList = await connection.CheckAccountOpening();
                        // Only code "0000" with a non-empty, non-error result list reaches the
                        // per-check evaluation. Other outcomes show an alert, an app-store prompt
                        // or an error page.
                        if (checkList.ErrorCode == "0000")
                        {
                            if (checkList.Result.Count != 0 && checkList.IsError() == false)
                            {
                                // If any single check fails, the condition page lists the checks
                                // instead of continuing to the terms.
                                if (checkList.Result.Exists(x => x.Result == false))
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new MFAOConditionOpenAccount(checkList));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    });
                                }
                                else if (checkList.Result.Exists(x => x.Result == true))
                                {
                                    // Entry "5" carries customer details as JSON and entry "3"
                                    // carries the account list. Both must deserialize to non-null
                                    // objects before the terms page is pushed.
                                    ResultEntity checkInfo = checkList.Result.Find(x => x.ResultID == "5");
                                    if (checkInfo != null)
                                    {
                                        var jsonData = checkInfo.ResultValue;
                                        CustInfo = JsonConvert.DeserializeObject<CustInfoBusEntity>(jsonData);
                                    }

                                    ResultEntity checkAcc = checkList.Result.Find(x => x.ResultID == "3");
                                    if (checkAcc != null)
                                    {
                                        var jsonData = checkAcc.ResultValue;
                                        AccountList = JsonConvert.DeserializeObject<AccountList>(jsonData);
                                    }

                                    if (CustInfo != null && AccountList != null)
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            MFAOTermCallBack mFAOTermCallBack = new MFAOTermCallBack(CustInfo, AccountList);
                                            // The callback carries the customer and account data,
                                            // so the terms page can go on with account opening
                                            // once the terms are accepted.
                                            await NavigationUtils.PushPageWithoutTabBar(this, new TermandConditionsPage(
                                                SubTypeTermandConditions.MFAO,
                                                mFAOTermCallBack,
                                                false,
                                                MFAOResources.txtTerm,
                                                null,
                                                TermandConditionsPage.NavigationBarMode.Close,
                                                true,
                                                false
                                                ));
                                            // In the paths that push a page, the waiting sign is
                                            // removed only after the push completes, so it covers
                                            // the transition.
                                            FullWaitingSign.RemoveWaitingSign(this);
                                        });
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                        });
                                    }
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        await DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);
                                    });
                                }

                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    await DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);
                                });
                            }
                        }
                        else if (checkList.ErrorCode == "M0671")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                // The alert is shown on whatever page is on top, not necessarily
                                // this one.
                                if (await NavigationUtils.GetCurrentPage().DisplayAlert("", checkList.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel))
                                {
                                    NavigationUtils.GoToSyrorelAppStore();
                                    NavigationUtils.GoToOverviewPageOrLoginPage();
                                }
                            });
                        }
                        else if (checkList.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(checkList.ErrorMessage, null, null, false, false, null));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            return;
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);
                            });
                        }
                        }
                        catch (Exception)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                    });

                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        private void NewSuit_Tapped(object sender, EventArgs e)
        {
            try
            {
                // No circuit-breaker check guards this flow, unlike the other two tap handlers.
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    var RiskInfo = new RiskProfileEntity();
                    RiskInfo = await PrinoMex.Current.Connection.GetInfoNewSuit();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null result shows the session error alert and stops. An error result
                        // stops with an error dialog unless its code is 20000 or M0740. Those two
                        // codes go on to the branches below whether or not IsError reports them.
                        if (RiskInfo == null || RiskInfo.IsError())
                        {
                            // A null result shows the session error alert.
                            if (RiskInfo == null)
                            {
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                return;
                            }
                            if (RiskInfo.ErrorCode != "20000" && RiskInfo.ErrorCode != "M0740")
                            {
                                await ErrorUtils.ShowErrorDialog(this, RiskInfo);
                                return;
                            }
                        }
                        // M0740 shows the server message and returns to the overview page when the
                        // alert reports true.
                        if (RiskInfo != null && RiskInfo.ErrorCode == "M0740")
                        {
                            bool answer = await CustomActionAlert.DisplayAlerts(null, RiskInfo.ErrorMessage, RegisterResources.OK);
                            if (answer)
                            {
                                NavigationUtils.GoToOverviewPage();
                            }
                        }
                        else if (RiskInfo.ErrorCode == "20000")
                        {
                            MFAOInfo.Name = RiskInfo.firstName;
                            MFAOInfo.Lastname = RiskInfo.lastName;
                            MFAOInfo.WayChoose = NewSuitWayChooseType.NewSuit;
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(MFAOInfo));
                        }
                        else if (ExtentionStaticClass.GetValueOrDefault(RiskInfo.riskExpireDate, "").Trim() == "0")
                        {
                            MFAOInfo.Name = RiskInfo.firstName;
                            MFAOInfo.Lastname = RiskInfo.lastName;
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitExpire(MFAOInfo));
                        }
                        else
                        {
                            // Otherwise the returned risk profile itself is passed on, marked with
                            // the NewSuit route.
                            RiskInfo.WayChoose = NewSuitWayChooseType.NewSuit;
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessmentFirst(RiskInfo));
                        }
                    });
                    // This runs right after the callback is queued, not after it finishes, so the
                    // sign can disappear before the dialog or page appears.
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        #endregion
    }

}
