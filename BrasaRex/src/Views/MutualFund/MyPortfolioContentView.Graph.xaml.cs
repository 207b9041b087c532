/*
 * Drives the portfolio's asset-allocation display: a pie chart loaded in a WebView from a server
 * URL, six legend slots with values, and the gain/loss and NAV fields. BindingGraph builds the
 * chart URL from the six allocation values in _graph.PieGraph, or from zeros. SetupDataPie fills
 * the legend slots from the same values and reports whether all of them are empty. ClearGraph
 * resets the slots to zero placeholders. CheckIsVisible toggles named controls by a string key.
 * MainLoadForm checks suitability expiry on load and routes the user from its result.
 */
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using DataType = System.Int32;
using BrasaRex.Views.MFAO.NewSuit;
using BrasaRex.Views.Common;

namespace BrasaRex.Views.MutualFund
{   
    public partial class MyPortfolioContentView : ContentView, MutualFundNewMyPortfolio.OnTabBarItemAppearing
    {
        #region Graph

        /// <summary>
        /// Data is only tested for null or empty, and its contents are never read. A non-empty
        /// value makes the method read _graph.PieGraph, so both must be set before such a call.
        /// </summary>
        public void BindingGraph(string Data)
        {
            string url = "";

            // In "sim" mode the WebView is hidden and the method returns before any source or
            // width is set.
            if (PrinoMex.Current.Mode == "sim")
            {
                CheckIsVisible("WebView", false);
                return;
            }
           
            // Android takes the width in pixels from ScreenWidthPixels, other platforms take
            // ScreenWidth. The value becomes the WebView's WidthRequest below.
            double screenWidth = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

            if (string.IsNullOrEmpty(Data))
            {
                // Empty input gives an all-zero token, ending in "?token=0|0|0|0|0|0".
                url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceNewWealth + SendQueryString(0, 0, 0, 0, 0, 0);
            }
            else
            {
                // The token order is cash equivalent, fixed income, multi asset, equity,
                // alternative, other, and a null field becomes 0. For example, Cash_equivalent 25
                // and Equity 75 with the rest null give "?token=25|0|0|75|0|0".
                url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceNewWealth + SendQueryString(_graph.PieGraph.Cash_equivalent ?? 0, _graph.PieGraph.FixedIncome ?? 0, _graph.PieGraph.Multi_asset ?? 0, _graph.PieGraph.Equity ?? 0, _graph.PieGraph.Alternative ?? 0, _graph.PieGraph.Other ?? 0);
            }

            WebView.Source = new Uri(url);
            WebView.WidthRequest = screenWidth;
            WebView.IsEnableWebClient = true;
        }

        /// <summary>
        /// Nothing happens when check is false. When it is true, all six slots are made visible,
        /// each showing zeropercent beside its category label, so the legend lists every category
        /// at zero. The chart and summary fields are reset only when piegraph or its PieGraph is
        /// null.
        /// </summary>
        void ClearGraph(bool check,GraphEntity piegraph)
        {
           
            if (check)
            {
                var isFalse = true;
                // This margin and the hiding of GainLossPer are applied only in the null branch
                // below.
                var thickNess = new Thickness(0, -3, 0, 10);
                isValue1 = isFalse;
                isValue2 = isFalse;
                isValue3 = isFalse;
                isValue4 = isFalse;
                isValue5 = isFalse;
                isValue6 = isFalse;

                txtDataValue1 = zeropercent;
                txtDataValue2 = zeropercent;
                txtDataValue3 = zeropercent;
                txtDataValue4 = zeropercent;
                txtDataValue5 = zeropercent;
                txtDataValue6 = zeropercent;

                txtTextDataValue1 = MutualFundResources.Cash_eq_NW;
                txtTextDataValue2 = MutualFundResources.Fixed_income_NW;
                txtTextDataValue3 = MutualFundResources.Multi_asset_NW;
                txtTextDataValue4 = MutualFundResources.Equity_NW;
                txtTextDataValue5 = MutualFundResources.Alternative_NW;
                txtTextDataValue6 = MutualFundResources.Other_NW;
                

                if(piegraph == null || piegraph.PieGraph == null)
                {
                    // Passing null selects the all-zero URL, so _graph is not read on this path.
                    BindingGraph(null);
                    // The date is built as a two-digit day, an abbreviated month name and a
                    // four-digit year, using the current culture's month names.
                    txtDateNow = DateTime.Now.ToString("dd MMM yyyy");          
                    txtAmount = zeroset;                  
                    txtNAVValue = zeroset;
                    txtGainLoss = zeropercent;
                    GainLoss.Margin = thickNess;
                    CheckIsVisible("GainLossPer", false);
                }
            }
        }

        #endregion

        #region Action

        /// <summary>
        /// Joins the values with "|" after a "?token=" prefix, e.g. (0,0,0,0,0,0) gives
        /// "?token=0|0|0|0|0|0". A null element throws on ToString, so BindingGraph passes a
        /// PieGraph field that has no value as 0.
        /// </summary>
        string SendQueryString(params object[] parms)
        {
          
            string[] qs_array = parms.Select(o => o.ToString()).ToArray();
            string qs_string = string.Join("|", qs_array);

            var qs_result = "?token=" + qs_string;

            return qs_result;
        }

        private ImageSource GetSmallAccountImage()
        {
            // The resource name depends on IsKSE, e.g.
            // "BrasaRex.Images.Account.kse_small_mutualfund.png", so each variant has to exist
            // as an embedded resource.
            string kse = PrinoMex.Current.IsKSE ? "kse" : "acc";
            string tran = "mutualfund";

            return ImageSource.FromResource($"BrasaRex.Images.Account.{kse}_small_{tran}.png");
        }     

        /// <summary>
        /// A type of 1 returns only the number formatted with settingFormat. Any other type appends
        /// "%", and every caller in this code passes 2.
        /// </summary>
        string SetValuePercentPieGraph(decimal pieGraph,DataType type)
        {
           string value = "";
           
            if (type == 1)
            {
                value = string.Format(settingFormat, pieGraph);
            }
            else
            {
                value = string.Format(settingFormat, pieGraph) + "%";
            }

            return value;
        }

        /// <summary>
        /// Reads _graph.PieGraph, so it needs a loaded graph. The sign is added to whatever
        /// txtNAVValue already holds, so the method must run once, after that text is set. A second
        /// call with a negative GainorLoss would prefix another "-".
        /// </summary>
        void BgGainLossPer()
        {
            CheckIsVisible("GainLossPer", false);

            if (_graph.PieGraph.GainorLoss < 0)
            {
                txtNAVValue = "-" + txtNAVValue;
            }
        }

        /// <summary>
        /// Returns true only when no category has a value above 0. A slot becomes visible only for
        /// a positive value. Null, zero or negative values hide the slot but leave its previous
        /// text in place. For example, Cash_equivalent 40 and Equity 60 make slots 1 and 4 visible
        /// with "%" texts, hide the others, and return false.
        /// </summary>
        bool SetupDataPie()
        { 
            bool data = true;

            if (_graph.PieGraph.Cash_equivalent.HasValue && _graph.PieGraph.Cash_equivalent.Value > 0)
            {
                data = false;
                isValue1 = true;
                txtDataValue1 = SetValuePercentPieGraph(_graph.PieGraph.Cash_equivalent.Value, 2);
                txtTextDataValue1 = MutualFundResources.Cash_eq_NW;
            }
            else
            {
                isValue1 = false;
            }

            if (_graph.PieGraph.FixedIncome.HasValue && _graph.PieGraph.FixedIncome.Value > 0)
            {
                data = false;
                isValue2 = true;
                txtDataValue2 = SetValuePercentPieGraph(_graph.PieGraph.FixedIncome.Value, 2);
                txtTextDataValue2 = MutualFundResources.Fixed_income_NW;
            }
            else
            {
                isValue2 = false;
            }

            if (_graph.PieGraph.Multi_asset.HasValue && _graph.PieGraph.Multi_asset.Value > 0)
            {
                data = false;
                isValue3 = true;
                txtDataValue3 = SetValuePercentPieGraph(_graph.PieGraph.Multi_asset.Value, 2);
                txtTextDataValue3 = MutualFundResources.Multi_asset_NW;
            }
            else
            {
                isValue3 = false;
            }

            if (_graph.PieGraph.Equity.HasValue && _graph.PieGraph.Equity.Value > 0)
            {
                data = false;
                isValue4 = true;
                txtDataValue4 = SetValuePercentPieGraph(_graph.PieGraph.Equity.Value, 2);
                txtTextDataValue4 = MutualFundResources.Equity_NW;
            }
            else
            {
                isValue4 = false;
            }

            if (_graph.PieGraph.Alternative.HasValue && _graph.PieGraph.Alternative.Value > 0)
            {
                data = false;
                isValue5 = true;
                txtDataValue5 = SetValuePercentPieGraph(_graph.PieGraph.Alternative.Value, 2);
                txtTextDataValue5 = MutualFundResources.Alternative_NW;
            }
            else
            {
                isValue5 = false;
            }

            if (_graph.PieGraph.Other.HasValue && _graph.PieGraph.Other.Value > 0)
            {
                data = false;
                isValue6 = true;
                txtDataValue6 = SetValuePercentPieGraph(_graph.PieGraph.Other.Value, 2);
                txtTextDataValue6 = MutualFundResources.Other_NW;
            }
            else
            {
                isValue6 = false;
            }

            return data;
        } 

        /// <summary>
        /// A control's property is written only when it differs from isStatus. The key
        /// "unitHolderEntryLayout" toggles IsEnabled rather than IsVisible. Keys must match the
        /// case strings exactly, including "UnitHoderListView". Unknown keys do nothing, and any
        /// exception is swallowed.
        /// </summary>
        void CheckIsVisible(string nameAction, bool isStatus)
        {
            try
            {
                switch (nameAction)
                {
                    case "UnitHolderLabel":
                        if (UnitHolderLabel.IsVisible != isStatus)
                        {
                            UnitHolderLabel.IsVisible = isStatus;
                        }
                        break;
                    case "UnitHoderListView":
                        if (UnitHoderListView.IsVisible != isStatus)
                        {
                            UnitHoderListView.IsVisible = isStatus;
                        }
                        break;
                    case "WebView":
                        if (WebView.IsVisible != isStatus)
                        {
                            WebView.IsVisible = isStatus;
                        }
                        break;
                    case "unitHolderEntryLayout":
                        if (unitHolderEntryLayout.IsEnabled != isStatus)
                        {
                            unitHolderEntryLayout.IsEnabled = isStatus;
                        }
                        break;
                    case "GainLossPer":
                        if (GainLossPer.IsVisible != isStatus)
                        {
                            GainLossPer.IsVisible = isStatus;
                        }
                        break;
                    case "selectedUnitHolderLabel":
                        if (selectedUnitHolderLabel.IsVisible != isStatus)
                        {
                            selectedUnitHolderLabel.IsVisible = isStatus;
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region MainLoadform       

        /// <summary>
        /// async void, so exceptions never reach the caller. The catch removes the waiting sign
        /// and shows the error.
        /// </summary>
        private async void MainLoadForm()
        {
            // The waiting sign covers the whole expiry check. When the result is null, the error
            // alert is only posted to the main thread and not awaited, so the sign is removed
            // right after posting. Error codes other than the two handled here fall through with
            // no routing.
            try
            {
                FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));

                SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(true);

                if (SuitExpire != null)
                {
                    if (SuitExpire.ErrorCode == "M0144")
                    {
                        // OK copies ResultID and ResultValue into MFAOInfo as name and last name
                        // and marks the entry as coming from the popup. It then opens the risk
                        // assessment, while Cancel returns to the overview page.
                        if (await CustomActionAlert.DisplayAlert(MutualFundResources.SuitExpire_Header, MutualFundResources.SuitExpire_msg, RegisterResources.OK, RegisterResources.CANCEL))
                        {
                            MFAOInfo.Name = SuitExpire.ResultID;
                            MFAOInfo.Lastname = SuitExpire.ResultValue;
                            MFAOInfo.WayChoose = NewSuitWayChooseType.Popup;                          

                            // The push is awaited, so the waiting sign stays until navigation
                            // completes and is removed afterwards.
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(MFAOInfo));
                        }
                        else
                        {
                            NavigationUtils.GoToOverviewPage();
                        }
                    }
                    else if (SuitExpire.ErrorCode == "M0740")
                    {
                        // M0740 shows the server's own message, with no header, before returning
                        // to the overview page.
                        await CustomActionAlert.DisplayAlerts(null, SuitExpire.ErrorMessage, RegisterResources.OK);

                        NavigationUtils.GoToOverviewPage();
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await CustomActionAlert.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);

                        // This return only ends the posted lambda, not MainLoadForm.
                        return;
                    });
                }

                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
            }
            catch (Exception ex)
            {
                // The sign is removed on the failure path too, so a thrown call never leaves it on
                // screen.
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
            }
        }

        #endregion
    }
}
