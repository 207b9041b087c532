/*
 * Loads one mutual fund's details for an account and a flow (buy, sell or switch), fills the
 * page's bindable properties, shows a price graph in a web view, and sends the action button into
 * the matching transaction flow. MappingData fetches the fund record, the customer's holding and
 * the redemption figures, and merges them into fundEntity. It then raises change notifications
 * and, on the main thread, binds the buttons and loads the three-month graph. The period buttons
 * rebuild the graph URL through BindingGraph and SendQueryString. btn_Clicked works on the
 * fundEntity that MappingData filled, and runs CheckFragileAsync before buy and switch.
 */
using Newtonsoft.Json.Bson;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.Dynamic;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundDetail : ContentPage
    {
        /// <summary>
        /// Fills every displayed value for the fund; any exception thrown on the way, including a
        /// failed decimal or int parse further down, ends in the catch, which shows an error dialog
        /// on the main thread.
        /// </summary>
        private async Task MappingData()
        {
            try
            {
                // The finally block removes this waiting sign on every exit path, including the
                // early return after an error dialog.
                FullWaitingSign.ShowWaitingSign(this);

                // Both records are loaded before any check, so the error test below can report
                // whichever one failed.
                fundEntity = await connection.GetFundInfoByFundCode(FundCode);
                custfundEntity = await connection.GetFundCustomerByAccNo(FundCode, MFAccount);

                // btntxt gets a value only for the three known flow types; any other FlowType
                // leaves its previous value.
                if (FlowType == MFFlowType.Buy)
                {
                    btntxt = MFAOResources.btnBuyFund;
                }
                else if (FlowType == MFFlowType.Sell)
                {
                    btntxt = MFAOResources.btnSellFund;
                }
                else if (FlowType == MFFlowType.Switch)
                {
                    btntxt = MFAOResources.btnSwitchFund;
                }

                // Item1 tells whether the account holds this fund; Item2, when present, carries
                // redemption figures as strings.
                var checkhasFund = await MutualFundExtension.CheckHasFund(FundCode, MFAccount);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The fact sheet button stays visible while at least one of the English or
                    // Thai URLs is non-empty.
                    fundFactSheetButton.IsVisible = !(string.IsNullOrEmpty(fundEntity.FundFactSheetUrlEN) && string.IsNullOrEmpty(fundEntity.FundFactSheetUrlTH));
                });

                hasFund = checkhasFund.Item1;

                if (checkhasFund.Item2 != null)
                {
                    // Each figure is parsed on its own, so a bad value such as "1,2x" in one field
                    // leaves that field unchanged without stopping the others.
                    if (!checkhasFund.Item2.AllowRedeem.IsNullOrEmpty())
                    {
                        try
                        {
                            fundEntity.AllowRedeem = decimal.Parse(checkhasFund.Item2.AllowRedeem);
                        }
                        catch
                        {
                        }
                    }
                    if (!checkhasFund.Item2.Redeemed.IsNullOrEmpty())
                    {
                        try
                        {
                            fundEntity.Redeemed = decimal.Parse(checkhasFund.Item2.Redeemed);
                        }
                        catch
                        {
                        }
                    }
                    if (!checkhasFund.Item2.BalanceRedeem.IsNullOrEmpty())
                    {
                        try
                        {
                            fundEntity.BalanceRedeem = decimal.Parse(checkhasFund.Item2.BalanceRedeem);
                        }
                        catch
                        {
                        }
                    }
                }

                // Either record reporting an error stops the mapping; the dialogs run on the main
                // thread and, except in the M0671 branch, end on the overview page.
                if (fundEntity.IsError() || custfundEntity.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // in case error
                        if (fundEntity.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, fundEntity);
                        }
                        else if (custfundEntity.ErrorCode == "M0671")
                        {
                            // The waiting sign is removed before the prompt so the user can answer
                            // it.
                            FullWaitingSign.RemoveWaitingSign(this);

                            var dialog = await NavigationUtils.GetCurrentPage().DisplayAlert(null, custfundEntity.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel);
                            // Only the OK answer leaves for the store page and then the overview
                            // or login page; Cancel keeps the user here.
                            if (dialog == true)
                            {
                                NavigationUtils.GoToSyrorelAppStore();
                                NavigationUtils.GoToOverviewPageOrLoginPage();
                            }
                            // Returning here skips GoToOverviewPage, which the other error
                            // branches reach.
                            return;
                        }
                        else if (custfundEntity.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, custfundEntity);
                        }
                        NavigationUtils.GoToOverviewPage();
                    });
                    return;
                }

                if (fundEntity != null)
                {
                    // Customer values are copied only when the account holds the fund, so a
                    // non-holder keeps the figures from the fund record.
                    if (custfundEntity != null && hasFund)
                    {
                        fundEntity.PortfolioVal = custfundEntity.PortfolioVal;
                        fundEntity.UnitBAL = custfundEntity.UnitBAL;

                        decimal outvalue = 0;
                        // This runs after the CheckHasFund values were applied, so a parsable
                        // customer AllowRedeem overrides the one set above; an unparsable one
                        // leaves it as it was.
                        if (!custfundEntity.AllowRedeem.GetValueOrDefault("").IsNullOrEmpty())
                        {
                            if (decimal.TryParse(custfundEntity.AllowRedeem, out outvalue))
                            {
                                fundEntity.AllowRedeem = outvalue;
                            }
                        }
                    }

                    fundEntity.MFAccountNo = MFAccount;
                    // For language TH the Thai name is used, falling back to English and then to
                    // an empty string; for any other language the order is reversed, so a fund
                    // with only an English name still shows it in Thai mode.
                    var fundName = PrinoMex.Current.Language.ToUpper() == "TH" ? (fundEntity.FundNameTH.GetValueOrDefault(fundEntity.FundNameEN.GetValueOrDefault(""))) : (fundEntity.FundNameEN.GetValueOrDefault(fundEntity.FundNameTH.GetValueOrDefault("")));
                    FundName = fundName.Trim();
                    OnPropertyChanged("FundName");
                    NAV = string.Format(MutualFundResources.NAVASOF, ExtentionStaticClass.ToDateStringFormat(fundEntity.FundDate, 0, false));
                    OnPropertyChanged("NAV");
                    // Four decimals with grouping, for example a NAV of 12345.6 shows as
                    // "12,345.6000"; a missing NAV shows "0.0000".
                    NAVValue = fundEntity.NAV.GetValueOrDefault().ToString("#,##0.0000");
                    OnPropertyChanged("NAVValue");

                    PortVal = fundEntity.PortfolioVal.GetValueOrDefault();
                    OnPropertyChanged("PortVal");

                    UnitVal = fundEntity.UnitBAL.GetValueOrDefault();
                    OnPropertyChanged("UnitVal");

                    // A missing value becomes 0, but a non-numeric one throws here and goes to the
                    // outer catch instead of being skipped like the redemption fields.
                    RiskLevelVal = int.Parse(fundEntity.RiskLevel.GetValueOrDefault("0"));
                    OnPropertyChanged("RiskLevelVal");

                    SizeVal = decimal.Parse(fundEntity.Size.GetValueOrDefault("0"));
                    OnPropertyChanged("SizeVal");

                    OfferPriceVal = decimal.Parse(fundEntity.Offer.GetValueOrDefault("0"));
                    OnPropertyChanged("OfferPriceVal");

                    BidPriceVal = decimal.Parse(fundEntity.BID.GetValueOrDefault("0"));
                    OnPropertyChanged("BidPriceVal");

                    SwitchInPriceVal = decimal.Parse(fundEntity.SwitchIn.GetValueOrDefault("0"));
                    OnPropertyChanged("SwitchInPriceVal");

                    SwitchOutPriceVal = decimal.Parse(fundEntity.SwitchOut.GetValueOrDefault("0"));
                    OnPropertyChanged("SwitchOutPriceVal");

                    AboutVal = PrinoMex.Current.Language.ToUpper() == "TH" ? fundEntity.AboutTH : fundEntity.AboutEN;
                    OnPropertyChanged("AboutVal");

                    H1 = "Commercial banks start reserving cash for their ATMs";

                    OnPropertyChanged("H1");

                    // GainLoss keeps the raw trimmed text for display, while the parsed value
                    // below only chooses the colour.
                    GainLoss = fundEntity.NAVChange.GetValueOrDefault("0.0000").Trim();
                    decimal NAVChange = decimal.Parse(fundEntity.NAVChange.GetValueOrDefault("0"));
                    btnColor = (Color)Xamarin.Forms.Application.Current.Resources["GreenbtnColor"];
                    // Only a negative change turns the colour red; zero and positive values stay
                    // green.
                    if (NAVChange < 0)
                    {
                        btnColor = (Color)Xamarin.Forms.Application.Current.Resources["RedColor"];
                    }

                    OnPropertyChanged("hasFund");

                    // hasFund was set earlier, so its notification can be raised before this
                    // favourite lookup completes.
                    isFav = await MutualFundExtension.CheckIsFav(FundCode);
                    OnPropertyChanged("isFav");

                    if (custfundEntity != null && hasFund)
                    {
                        // The comparison trims and ignores case, so " ssf " matches; the flag is
                        // only ever set to true here, never cleared.
                        if (fundEntity.FundGroupCode.GetValueOrDefault("").Trim().Equals("LTF", System.StringComparison.OrdinalIgnoreCase) || fundEntity.FundGroupCode.GetValueOrDefault("").Trim().Equals("SSF", System.StringComparison.OrdinalIgnoreCase) || fundEntity.FundGroupCode.GetValueOrDefault("").Trim().Equals("SSFX", System.StringComparison.OrdinalIgnoreCase))
                        {
                            IsLTF_FundCode = true;
                            OnPropertyChanged("IsLTF_FundCode");
                        }

                        // BalanceRedeem comes from the CheckHasFund figures parsed above; when it
                        // is missing, 0 is shown.
                        ReadyToRedeem = fundEntity.BalanceRedeem.GetValueOrDefault(0.0000m);
                        OnPropertyChanged("ReadyToRedeem");
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Buttons and the graph touch UI controls, so they are posted to the main
                        // thread; the graph opens on the three-month period.
                        BindBtnData(hasFund, isFav);
                        BindingGraph(AccountType.MutualFund, FundCode, (int)MFGraphType.ThreeMonth + "");
                    });
                }
                else
                {
                    // Reached when the fund record is null: the error dialog is awaited before the
                    // page returns to the overview.
                    await ErrorUtils.ShowErrorDialog(this, fundEntity);
                    NavigationUtils.GoToOverviewPage();
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Each period button disables itself and enables the other three, so the period on screen
        /// can't be picked again.
        /// </summary>
        private void Button3M_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // The sign is removed in finally as soon as BindingGraph returns, and any
                // exception from these steps is discarded.
                FullWaitingSign.ShowWaitingSign(this);
                btn1M.IsEnabled = true;
                btn3M.IsEnabled = false;
                btn6M.IsEnabled = true;
                btn1Y.IsEnabled = true;

                BindingGraph(AccountType.MutualFund, FundCode, (int)MFGraphType.ThreeMonth + "");
            }
            catch (Exception ex)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void Button6M_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                btn1M.IsEnabled = true;
                btn3M.IsEnabled = true;
                btn6M.IsEnabled = false;
                btn1Y.IsEnabled = true;

                BindingGraph(AccountType.MutualFund, FundCode, (int)MFGraphType.SixMonth + "");
            }
            catch (Exception ex)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void Button1Y_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                btn1M.IsEnabled = true;
                btn3M.IsEnabled = true;
                btn6M.IsEnabled = true;
                btn1Y.IsEnabled = false;

                BindingGraph(AccountType.MutualFund, FundCode, (int)MFGraphType.OneYear + "");
            }
            catch (Exception ex)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Builds the graph address and points the web view at it; the width is in pixels on
        /// Android and in ScreenWidth units on other platforms.
        /// </summary>
        private void BindingGraph(AccountType acctype, string fundcode, string period)
        {
            var type = ((int)acctype);
            string urlWithParams = "";
            var ScreenWidth = (Device.RuntimePlatform == "Android" ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth);

            // In sim mode a fixed mock page is used and the fund and period arguments are ignored.
            if (PrinoMex.Current.Mode == "sim")
            {
                urlWithParams = @"https://graphmock.example/Graph/Testgrap.html";
            }
            else
            {
                // The address joins server URL, service path, graph resource and a query string
                // built from account type, fund code, period and mode.
                urlWithParams = PrinoMex.Current.Connection.ServerUrl + connection.ServicePath + ServerResources.ServiceGraph + SendQueryString(type, fundcode, period, PrinoMex.Current.Mode);
            }

            WebView.Source = new Uri(urlWithParams);
            WebView.WidthRequest = ScreenWidth;
            WebView.IsEnableWebClient = true;
        }

        /// <summary>
        /// Joins the arguments' ToString values with "|" after a token key; for example 5, "F1",
        /// "2" and "prod" give "?token=5|F1|2|prod". A null argument makes ToString throw.
        /// </summary>
        protected string SendQueryString(params object[] parms)
        {
            string[] splitParm = parms.Select(o => o.ToString()).ToArray();

            string result = string.Join("|", splitParm);
            return "?token=" + result;
        }

        private async void OnFundFactSheet(object sender, System.EventArgs e)
        {
            try
            {
                // Opening needs both URLs, while the button above is shown when only one exists,
                // so a fund with one URL shows this alert.
                if (string.IsNullOrEmpty(fundEntity.FundFactSheetUrlEN) || string.IsNullOrEmpty(fundEntity.FundFactSheetUrlTH))
                {
                    await DisplayAlert("Error", "Fund Fact Sheet not avaliable", StringResources.button_ok);
                }
                else
                {
                    MutualFundFactSheet fundFactSheet = new MutualFundFactSheet();
                    // The English URL is used only when the language is exactly "en"; any other
                    // value, including "EN", gets the Thai URL.
                    fundFactSheet.Url = PrinoMex.Current.Language == "en" ? fundEntity.FundFactSheetUrlEN : fundEntity.FundFactSheetUrlTH;
                    await Navigation.PushModalAsync(fundFactSheet);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns true when the rule check succeeds and either no AccountKnowType comes back or
        /// the alert returns false; returns false after showing the error, or when that alert
        /// returns true.
        /// </summary>
        private async Task<bool> CheckFragileAsync(string MFAccount, string FundCode)
        {
            bool checkFragile = false;
            MutualFundRuleEntity rulefund = new MutualFundRuleEntity();
            ParamMutualFundRule paramMutualFundRule = new ParamMutualFundRule();
            paramMutualFundRule.AccountNo = MFAccount;
            paramMutualFundRule.TransCode = "1";
            paramMutualFundRule.FundCode = FundCode;
            // StartNew with an async lambda yields a task that wraps the inner task: the first
            // await gives back the inner task, and awaiting t waits for rulefund to be assigned
            // before it is read.
            var t = await Task.Factory.StartNew(async () =>
            {
                rulefund = await PrinoMex.Current.Connection.CheckAccountAndFundRule(paramMutualFundRule);
            });
            await t;

            if (!rulefund.IsError())
            {
                checkFragile = true;
                if (!string.IsNullOrEmpty(rulefund.AccountKnowType))
                {
                    // The resource uses "<BR>" markers, turned into platform line breaks for the
                    // alert.
                    var dialog = MutualFundResources.Fragile.Replace("<BR>", System.Environment.NewLine);
                    var result = await CustomActionAlert.DisplayAlert(null, dialog, StringResources.button_ok);
                    if (result)
                    {
                        checkFragile = false;
                    }
                }
            }
            else
            {
                await DisplayAlert(null, rulefund.ErrorMessage, "OK");
            }
            return checkFragile;
        }

        /// <summary>
        /// Starts the buy, sell or switch flow chosen by FlowType, using fundEntity as filled by
        /// MappingData.
        /// </summary>
        private async void btn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When this gate check with code "29" returns false, the handler stops before any
                // waiting sign is shown.
                if (!PrinoMex.Current.isCircuitBreaker("29", this, true))
                    return;
                FullWaitingSign.ShowWaitingSign(this);
                if (FlowType == MFFlowType.Buy)
                {
                    fundEntity.tranType = TransactionType.BuyFund;
                    // isPassed picks the route below: the disclaimer web page when true, the flip
                    // page when false.
                    var isPassed = await MutualFundUtils.CheckFlipOA(this, fundEntity);
                    MutualFundRuleEntity rulefund = new MutualFundRuleEntity();
                    ParamMutualFundRule paramMutualFundRule = new ParamMutualFundRule();
                    paramMutualFundRule.AccountNo = MFAccount;
                    paramMutualFundRule.TransCode = "1";
                    paramMutualFundRule.FundCode = FundCode;
                    var result = await CheckFragileAsync(MFAccount, FundCode);

                    // A false result from CheckFragileAsync ends the buy flow with no navigation.
                    if (result)
                    {
                        if (isPassed)
                        {
                            if (PrinoMex.Current.isCircuitBreaker("27", this, true))
                            {
                                // The account lookup runs off the UI thread; navigation is posted
                                // back to the main thread, which also removes the waiting sign.
                                await Task.Run(async () =>
                                {
                                    fundEntity.accEntity = await MutualFundExtension.GetMainAccount(MFAccount);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // The SMA variant also passes isSMA and _fundcode to the
                                        // web view page.
                                        if (isSMA)
                                            await Navigation.PushAsync(new WebViewPage(isSMA, _fundcode, fundEntity, MutualFundResources.Fund_Detail, MutualFundResources.Disclaimer, "", TransactionType.BuyFund, 1, MFWebViewMode.Disclaimer));
                                        else
                                            await Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.Fund_Detail, MutualFundResources.Disclaimer, "", TransactionType.BuyFund, 1, MFWebViewMode.Disclaimer));

                                        FullWaitingSign.RemoveWaitingSign(this);
                                    });
                                });
                            }
                        }
                        else
                        {
                            if (PrinoMex.Current.isCircuitBreaker("31", this, true))
                            {
                                await Task.Run(async () =>
                                {
                                    // Fresh FlipInfo entities are created first so the main
                                    // account has somewhere to be stored before fundEntity
                                    // replaces FundDetail.
                                    FlipInfo.FundDetail = new MutualFundInfoEntity();
                                    FlipInfo.MFAODetail = new MFAOInfoEntity();

                                    FlipInfo.FundDetail.accEntity = await MutualFundExtension.GetMainAccount(MFAccount);
                                    ResultList checkList = await PrinoMex.Current.Connection.CheckAccountOpening();
                                    // M0671 from the account-opening check gets the same store
                                    // prompt that MappingData uses.
                                    if (checkList.ErrorCode == "M0671")
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            FullWaitingSign.RemoveWaitingSign(this);

                                            var dialog = await NavigationUtils.GetCurrentPage().DisplayAlert(null, checkList.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel);
                                            if (dialog == true)
                                            {
                                                NavigationUtils.GoToSyrorelAppStore();
                                                NavigationUtils.GoToOverviewPageOrLoginPage();
                                            }
                                        });

                                        return;
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            // The account is copied onto fundEntity before
                                            // FundDetail is replaced by it; swapping these two
                                            // steps would lose the account that was just fetched.
                                            fundEntity.accEntity = FlipInfo.FundDetail.accEntity;
                                            FlipInfo.FundDetail = fundEntity;
                                            FlipInfo.MFAODetail.MFAccount = MFAccount;
                                            await Navigation.PushAsync(new MFAO.MFFlip.FlipPage(FlipInfo, MFAOResources.flip_message));
                                            FullWaitingSign.RemoveWaitingSign(this);
                                        });
                                    }
                                });
                            }
                        }
                    }
                }
                else if (FlowType == MFFlowType.Sell)
                {
                    // The sell account is fetched off the UI thread; the check and navigation run
                    // on the main thread.
                    await Task.Run(async () =>
                    {
                        fundEntity.tranType = TransactionType.SellFund;
                        fundEntity.accEntity = await MutualFundExtension.GetSellAccNoByMFAccNo(MFAccount);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Only an explicit true allows the sell flow; otherwise the
                            // interim-fund message is shown.
                            if (fundEntity.IsEnableTransfer == true)
                            {
                                if (fundEntity.accEntity.IsError())
                                {
                                    await ErrorUtils.ShowErrorDialog(this, fundEntity.accEntity);
                                }
                                else
                                {
                                    await Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.MFBack, MutualFundResources.Disclaimer, "", TransactionType.SellFund, 1, MFWebViewMode.Disclaimer));
                                }
                            }
                            else
                            {
                                await DisplayAlert(null, MutualFundResources.Error_CheckFundInterim, "OK");
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    });
                }
                else if (FlowType == MFFlowType.Switch)
                {
                    await Task.Run(async () =>
                    {
                        // The "as" cast gives null if the result is not a List, and then no page
                        // is pushed.
                        var mfList = await MutualFundExtension.GetMutualFundInfo() as List<MutualFundInfoEntity>;
                        fundEntity.tranType = TransactionType.SwitchFund;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The fragile check shows its own alerts, so it runs inside the
                            // main-thread callback.
                            var result = await CheckFragileAsync(MFAccount, FundCode);
                            if (result)
                            {
                                if (mfList != null && mfList.Count > 0)
                                {
                                    fundEntity.mutualFundInfoEntityAll = mfList;
                                    // The target starts as the first listed fund; the loop then
                                    // replaces it with an empty entity at the first fund whose
                                    // trimmed code differs from this one, ignoring case, so it
                                    // stays the first fund only when every listed code matches.
                                    fundEntity.mutualFundInfoEntityTo = mfList[0];
                                    foreach (var item in mfList)
                                    {
                                        if (fundEntity.FundCode != null && item.FundCode != null && !fundEntity.FundCode.Trim().Equals(item.FundCode.Trim(), StringComparison.OrdinalIgnoreCase))
                                        {
                                            fundEntity.mutualFundInfoEntityTo = new MutualFundInfoEntity();
                                            break;
                                        }
                                    }
                                    await Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.MFBack, MutualFundResources.Disclaimer, "", TransactionType.SwitchFund, 1, MFWebViewMode.Disclaimer));
                                }
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    });
                }

                // Runs once the chosen branch's background task finishes; the posted main-thread
                // callbacks also remove the sign after navigating, so it may be removed twice.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // Any exception from the flow is dropped after the waiting sign is cleared, so the
                // user stays on this page.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Same pattern as the other period buttons, for the one-month graph.
        /// </summary>
        private void Button1M_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                btn1M.IsEnabled = false;
                btn3M.IsEnabled = true;
                btn6M.IsEnabled = true;
                btn1Y.IsEnabled = true;

                BindingGraph(AccountType.MutualFund, FundCode, (int)MFGraphType.OneMonth + "");
            }
            catch (Exception ex)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
