/*
 * Fills a robo recommendation page from the loaded `_roboSolution` and handles the user's taps on
 * it. BindingData copies localized texts and five allocation percentages into bound fields. It
 * passes those percentages to BindingGraph, then sets up to three solution options, found by the
 * IDs "SF", "MF" and "LR", each with fund rows, an optional one-year chart and an initial open or
 * closed state. The three GridOption tap handlers behave as an accordion: a tap closes the other
 * two options, toggles the tapped one through Collapse or Expand, and stores that option's ID in
 * `solution`. BtnNext_Clicked sends `solution` with the investor type to UpdateCustomer and opens
 * the next page with the result. Both chart URLs carry their inputs in one token parameter built
 * by SendQueryString.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.middle_buy;
using BrasaRex.Views.MutualFunds;
using BrasaRex.Views.PortfolioUpdate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    public partial class RoboRecommendSolutionPage_New : ContentPage
    {
        /// <summary>
        /// Reads `_roboSolution` and writes bound fields and control properties directly. It does
        /// nothing when `_roboSolution` is null. An exception anywhere stops the remaining steps,
        /// and the empty catch leaves whatever was already assigned in place.
        /// </summary>
        private void BindingData()
        {
            try
            {
                if (_roboSolution != null)
                {

                    // The language is upper-cased before comparing, so "th" and "TH" both select
                    // the Thai text, and any other value, such as "en", falls back to the EN text.
                    // Every localized field below uses the same rule.
                    SolutionRecommend = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboSolution.InvestorTypeDescLongTH : _roboSolution.InvestorTypeDescLongEN;
                    ExpectReturnDesc = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboSolution.ExpectReturnDescTH.GetValueOrDefault("") : _roboSolution.ExpectReturnDescEN.GetValueOrDefault("");
                    // The date shown is the device's current date at binding time, formatted into
                    // the Robo_Date resource string.
                    DateFund = string.Format(RoboResources.Robo_Date, DateTime.Now.ToDateShortYearStringFormat(0));

                    // Exactly one of the two flags ends up true: a non-empty past-performance list
                    // sets isTypeAll, and a null or empty list sets isTypeE.
                    if (_roboSolution.PastPerformanceList != null && _roboSolution.PastPerformanceList.Count > 0)
                    {
                        isTypeAll = true;
                        isTypeE = false;
                    }
                    else
                    {
                        isTypeAll = false;
                        isTypeE = true;
                    }

                    // The five asset-class labels are chosen once here, so each allocation block
                    // below only has to assign its own label.
                    string textTypeFixedLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboSolution.FixedIncomeLocalTH : _roboSolution.FixedIncomeLocalEN;
                    string textTypeFixedForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboSolution.FixedIncomeForeignTH : _roboSolution.FixedIncomeForeignEN;
                    string textTypeEquityLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboSolution.EquityLocalTH : _roboSolution.EquityLocalEN;
                    string textTypeEquityForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboSolution.EquityForeignTH : _roboSolution.EquityForeignEN;
                    string textTypeAlternative = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboSolution.AlternativeTH : _roboSolution.AlternativeEN;
                    //Graph
                    decimal[] roboValue = { 0, 0, 0, 0, 0 };
                    // Every allocation block follows the same pattern. A null, zero or negative
                    // share leaves its visibility flag, texts and graph slot untouched, so that
                    // graph slot stays 0. A positive share is rounded to one decimal with
                    // midpoints away from zero, so 12.35 shows as "12.4%" and 12.34 shows as
                    // "12.3%", while the graph gets the unrounded value.
                    if (_roboSolution.FixedIncomeLocal != null)
                    {
                        if (_roboSolution.FixedIncomeLocal > 0)
                        {
                            isFixedIncomeLocal = true;
                            txtFixedIncomeLocalPer = Math.Round(_roboSolution.FixedIncomeLocal.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtFixedIncomeLocal = textTypeFixedLocal;
                            // Slot order matters because BindingGraph sends the slots
                            // positionally: 0 fixed income local, 1 fixed income foreign, 2 equity
                            // local, 3 equity foreign, 4 alternative.
                            roboValue[0] = _roboSolution.FixedIncomeLocal.Value;
                        }
                    }

                    if (_roboSolution.FixedIncomeForeign != null)
                    {
                        if (_roboSolution.FixedIncomeForeign > 0)
                        {
                            isFixedIncomeForeign = true;
                            txtFixedIncomeForeignPer = Math.Round(_roboSolution.FixedIncomeForeign.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtFixedIncomeForeign = textTypeFixedForeign;
                            // Slot 1 of the graph array.
                            roboValue[1] = _roboSolution.FixedIncomeForeign.Value;
                        }
                    }

                    if (_roboSolution.EquityLocal != null)
                    {
                        if (_roboSolution.EquityLocal > 0)
                        {
                            isEquityLocal = true;
                            txtEquityLocalPer = Math.Round(_roboSolution.EquityLocal.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtEquityLocal = textTypeEquityLocal;
                            // Slot 2 of the graph array.
                            roboValue[2] = _roboSolution.EquityLocal.Value;
                        }
                    }

                    if (_roboSolution.EquityForeign != null)
                    {
                        if (_roboSolution.EquityForeign > 0)
                        {
                            isEquityForeign = true;
                            txtEquityForeignPer = Math.Round(_roboSolution.EquityForeign.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtEquityForeign = textTypeEquityForeign;
                            // Slot 3 of the graph array.
                            roboValue[3] = _roboSolution.EquityForeign.Value;
                        }
                    }

                    if (_roboSolution.Alternative != null)
                    {
                        if (_roboSolution.Alternative > 0)
                        {
                            isAlternative = true;
                            txtAlternativePer = Math.Round(_roboSolution.Alternative.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtAlternative = textTypeAlternative;
                            // Slot 4 of the graph array.
                            roboValue[4] = _roboSolution.Alternative.Value;
                        }
                    }

                    // Called only after all five slots are settled. For example, shares of 30 in
                    // fixed income local and 70 in equity foreign, with the rest absent, produce
                    // the token 30|0|0|70|0.
                    BindingGraph(roboValue);
                    if (_roboSolution.RoboSolution != null && _roboSolution.RoboSolution.Count > 0)
                    {
                        //Option 1 SF
                        //Option 2 MF
                        //Option 3 LR
                        solutionChoice = _roboSolution.RoboSolution.Count > 1 ? true : false;
                        // Matching upper-cases each SolutionID, so "sf" also matches. Find returns
                        // the first match, so a repeated ID after the first is ignored.
                        // solutionChoice counts every entry, including IDs other than these three.
                        // A null SolutionID throws inside the lambda and ends the binding through
                        // the outer catch.
                        RoboSolutionEntity roboOption1 = _roboSolution.RoboSolution.Find(x => x.SolutionID.ToUpper() == "SF");
                        RoboSolutionEntity roboOption2 = _roboSolution.RoboSolution.Find(x => x.SolutionID.ToUpper() == "MF");
                        RoboSolutionEntity roboOption3 = _roboSolution.RoboSolution.Find(x => x.SolutionID.ToUpper() == "LR");

                        //Binding Option
                        if (roboOption1 != null)
                        {
                            // The three option blocks run the same steps, each on its own
                            // controls: show the option, remember its ID, fill the title, add fund
                            // rows, show or hide the recommendation text, load or hide the chart,
                            // and set the open state.
                            showOption1 = true;
                            solution_SF = roboOption1.SolutionID;
                            txtSolution1 = PrinoMex.Current.Language.ToUpper() == "TH" ? roboOption1.SolutionDescTH : roboOption1.SolutionDescEN;
                            //binding FundDetail 1
                            if (roboOption1.FundList != null && roboOption1.FundList.Count > 0)
                            {
                                // Rows are appended to whatever stOption1Detal already contains. A
                                // null or empty FundList adds nothing.
                                SetRowFundDetail(stOption1Detal, roboOption1.FundList);
                            }
                            txtSolutionFundDetail1 = PrinoMex.Current.Language.ToUpper() == "TH" ? roboOption1.SolutionRecommendTH : roboOption1.SolutionRecommendEN;
                            // When the recommendation text is null or empty, the label is hidden
                            // and its vertical margin is set to 0, so it leaves no gap. The
                            // horizontal margin stays 15.
                            if (txtSolutionFundDetail1.IsNullOrEmpty())
                            {
                                txtSolutionFundDetail.IsVisible = false;
                                txtSolutionFundDetail.Margin = new Thickness(15, 0);
                            }

                            //Graph1
                            chartHeaderSFType = PrinoMex.Current.Language.ToUpper() == "TH" ? roboOption1.ExpectReturnDescTH : roboOption1.ExpectReturnDescEN;
                            // Has1YGraph chooses between loading the per-option chart and hiding
                            // both the chart and its header. showGraphOption1 is set only in the
                            // loading branch, and Expand later adds 160 to the panel height when
                            // that flag is true.
                            if (roboOption1.Has1YGraph)
                            {                               
                                BindingGraphOption(WebViewOption1, _roboSolution.InvestortypeID, roboOption1.SolutionID);
                                // The chart header is hidden when its text is empty, while the
                                // chart itself still loads.
                                if (chartHeaderSFType.IsNullOrEmpty())
                                {                                    
                                    Lbl_ChartHeader1.Margin = new Thickness(15, 0);
                                    Lbl_ChartHeader1.IsVisible = false;
                                }
                                showGraphOption1 = true;
                            }
                            else
                            {
                                // Without a chart, the web view and its header are both hidden
                                // with zero vertical margin, so the panel closes up around them.
                                WebViewOption1.IsVisible = false;
                                WebViewOption1.Margin = new Thickness(2, 0);
                                Lbl_ChartHeader1.Margin = new Thickness(15, 0);
                                Lbl_ChartHeader1.IsVisible = false;
                            }

                            // IsExpand decides which option starts open and which ID is
                            // preselected. If several options are flagged, each is marked open,
                            // but `solution` ends with the last one processed, in the order SF,
                            // MF, LR.
                            if (roboOption1.IsExpand)
                            {
                                solution = solution_SF;
                                isExpandOP1 = true;
                                imgArrowOption1 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowUp.png");
                            }
                            else
                            {
                                // An option that starts closed is animated down to zero height and
                                // full transparency.
                                Collapse(stOption1);
                                imgArrowOption1 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
                            }
                        }
                        else
                        {
                            // A missing SF entry hides option 1. Its other fields keep their
                            // previous values.
                            showOption1 = false;
                        }

                        if (roboOption2 != null)
                        {
                            // Same steps as option 1, applied to the MF entry and the option 2
                            // controls.
                            showOption2 = true;
                            solution_MF = roboOption2.SolutionID;
                            txtSolution2 = PrinoMex.Current.Language.ToUpper() == "TH" ? roboOption2.SolutionDescTH : roboOption2.SolutionDescEN;

                            if (roboOption2.FundList != null && roboOption2.FundList.Count > 0)
                            {
                                SetRowFundDetail(stOption2Detal, roboOption2.FundList);
                            }
                            SolutionRecommendOption2 = PrinoMex.Current.Language.ToUpper() == "TH" ? roboOption2.SolutionRecommendTH : roboOption2.SolutionRecommendEN;
                            // Option 2 keeps its recommendation text in SolutionRecommendOption2
                            // and its chart header text in txtSolutionFundDetail2. Option 1 uses
                            // different field names for the same roles.
                            if (SolutionRecommendOption2.IsNullOrEmpty())
                            {
                                Lbl_SolutionRecommendOption2.IsVisible = false;
                                Lbl_SolutionRecommendOption2.Margin = new Thickness(15, 0);
                            }

                            txtSolutionFundDetail2 = PrinoMex.Current.Language.ToUpper() == "TH" ? roboOption2.ExpectReturnDescTH : roboOption2.ExpectReturnDescEN;
                            if (roboOption2.Has1YGraph)
                            {
                                
                                BindingGraphOption(WebViewOption2, _roboSolution.InvestortypeID, roboOption2.SolutionID);
                                if (txtSolutionFundDetail2.IsNullOrEmpty())
                                {                                    
                                    Lbl_chartHeaderOpt2.Margin = new Thickness(15, 0);
                                    Lbl_chartHeaderOpt2.IsVisible = false;
                                }
                                showGraphOption2 = true;
                            }
                            else
                            {
                                WebViewOption2.IsVisible = false;
                                WebViewOption2.Margin = new Thickness(2, 0);
                                Lbl_chartHeaderOpt2.Margin = new Thickness(15, 0);
                                Lbl_chartHeaderOpt2.IsVisible = false;
                            }

                            // When flagged open, this option overrides any ID that option 1 stored
                            // in `solution`.
                            if (roboOption2.IsExpand)
                            {
                                solution = solution_MF;
                                isExpandOP2 = true;
                                imgArrowOption2 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowUp.png");
                            }
                            else
                            {
                                Collapse(stOption2);
                                imgArrowOption2 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
                            }
                        }
                        else
                        {
                            showOption2 = false;
                        }

                        if (roboOption3 != null)
                        {
                            // Same steps again, applied to the LR entry and the option 3 controls.
                            showOption3 = true;
                            solution_LR = roboOption3.SolutionID;
                            txtSolution3 = PrinoMex.Current.Language.ToUpper() == "TH" ? roboOption3.SolutionDescTH : roboOption3.SolutionDescEN;

                            if (roboOption3.FundList != null && roboOption3.FundList.Count > 0)
                            {
                                SetRowFundDetail(stOption3Detal, roboOption3.FundList);
                            }

                            SolutionRecommendOption3 = PrinoMex.Current.Language.ToUpper() == "TH" ? roboOption3.SolutionRecommendTH : roboOption3.SolutionRecommendEN;
                            if (SolutionRecommendOption3.IsNullOrEmpty())
                            {
                                Lbl_SolutionRecommendOption3.IsVisible = false;
                                Lbl_SolutionRecommendOption3.Margin = new Thickness(15, 0);
                            }

                            txtSolutionFundDetail3 = PrinoMex.Current.Language.ToUpper() == "TH" ? roboOption3.ExpectReturnDescTH : roboOption3.ExpectReturnDescEN;
                            if (roboOption3.Has1YGraph)
                            {                                
                                BindingGraphOption(WebViewOption3, _roboSolution.InvestortypeID, roboOption3.SolutionID);
                                if (txtSolutionFundDetail3.IsNullOrEmpty())
                                {
                                    Lbl_chartHeaderOpt3.Margin = new Thickness(15, 0);
                                    Lbl_chartHeaderOpt3.IsVisible = false;
                                }
                                showGraphOption3 = true;
                            }
                            else
                            {
                                WebViewOption3.IsVisible = false;
                                WebViewOption3.Margin = new Thickness(2, 0);
                                Lbl_chartHeaderOpt3.Margin = new Thickness(15, 0);
                                Lbl_chartHeaderOpt3.IsVisible = false;
                            }

                            // LR is processed last, so its IsExpand flag has the final say over
                            // `solution`.
                            if (roboOption3.IsExpand)
                            {
                                solution = solution_LR;
                                isExpandOP3 = true;
                                imgArrowOption3 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowUp.png");
                            }
                            else
                            {
                                Collapse(stOption3);
                                imgArrowOption3 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
                            }
                        }
                        else
                        {
                            showOption3 = false;
                        }


                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads the allocation chart into the main WebView from the five values in Data. The array
        /// must hold at least five entries, or indexing throws. When Mode equals "sim", the view is
        /// hidden and no URL is built.
        /// </summary>
        public void BindingGraph(decimal[] Data)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }

            // The width request uses ScreenWidthPixels on Android and ScreenWidth on other
            // platforms.
            double width = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
            // The URL is the server address, then the service path, then the robo chart service,
            // then "?token=" and the five values joined by "|".
            var url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceRobo + SendQueryString(Data[0], Data[1], Data[2], Data[3], Data[4]);
            WebView.Source = new Uri(url);
            WebView.WidthRequest = width;
        }

        /// <summary>
        /// Loads one option's one-year chart into the given web view. Unlike BindingGraph, it
        /// builds the URL from ServerRobo and a two-part token: for an option whose ID is SF, the
        /// token is the investor type ID followed by "|SF". It also sets the view visible again in
        /// case it was hidden earlier.
        /// </summary>
        public void BindingGraphOption(Custom.CustomWebView webView, string investorTYpe, string solutionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                webView.IsVisible = false;
                return;
            }

            double width = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
            var url = PrinoMex.Current.Connection.ServerRobo + ServerResources.ServiceRobo1Y + SendQueryString(investorTYpe, solutionID);
            webView.Source = new Uri(url);
            webView.WidthRequest = width;
            webView.IsVisible = true;
        }

        /// <summary>
        /// Each argument's ToString() is joined with "|" exactly as produced. A null argument
        /// throws a NullReferenceException, and zero arguments yield "?token=".
        /// </summary>
        private string SendQueryString(params object[] parms)
        {
            var strParms = parms.Select(o => o.ToString()).ToArray();
            var JoinData = string.Join("|", strParms);
            return "?token=" + JoinData;
        }

        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Runs only when the stack has children. It animates HeightRequest from the current
        /// rendered Height down to 0 while fading opacity from 1 to 0, both over 250 ms with 16 ms
        /// steps. The finish callback sets `animating` back to false.
        /// </summary>
        private void Collapse(StackLayout stack)
        {
            if (stack.Children.Count > 0)
            {
                var heightAnimation = new Animation(d => stack.HeightRequest = d, stack.Height, 0, Easing.Linear);
                var fadeAnim = new Animation(d => stack.Opacity = 1.0 - d, 0, 1, Easing.Linear);

                var animate = new Animation();
                animate.Add(0, 1, heightAnimation);
                animate.Add(0, 1, fadeAnim);

                animate.Commit(stack, "collapse", 16, 250, Easing.Linear, (arg1, arg2) => animating = false);

            }
        }

        /// <summary>
        /// The target height is the sum of the children's rendered heights plus their top margins
        /// only, plus 160 when the option shows a chart. For example, children 100 and 60 tall with
        /// top margins 10 and 0 give 170, or 330 with a chart.
        /// </summary>
        private void Expand(StackLayout stack, bool isShowGraph = false)
        {
            if (stack.Children.Count > 0)
            {
                double height = (stack.Children.Sum(x => x.Height) + stack.Children.Sum(x => x.Margin.Top));
                if (isShowGraph)
                {
                    height = height + 160;
                }


                double fac = PrinoMex.Current.EnlargeFont ? 1.1 : 1; // (EnlargeFont is a flag; 1.1 is the enlarge ratio used elsewhere, e.g. 14.3 / 13)

                // Growth always starts from 0, regardless of the current height, and the opacity
                // fades in alongside it.
                var heightAnimation = new Animation(d => stack.HeightRequest = d, 0, height, Easing.Linear);

                var fadeAnim = new Animation(d => stack.Opacity = d, 0, 1, Easing.Linear);
                var animate = new Animation();
                animate.Add(0, 1, heightAnimation);
                animate.Add(0, 1, fadeAnim);
                animate.Commit(stack, "collapse", 16, 250, Easing.Linear, (arg1, arg2) => animating = false);
            }
        }

        /// <summary>
        /// Accordion toggle for option 1. It stores SF in `solution` on every tap, including a tap
        /// that closes option 1, so `solution` follows the last tapped option rather than the open
        /// one. It closes options 2 and 3 if they are open, flips option 1 and its arrow, then
        /// scrolls without awaiting the scroll.
        /// </summary>
        private void GridOption1_Tapped(object sender, EventArgs e)
        {
            // The event is recorded on every tap, whether the option opens or closes.
            PrinoMex.Current.EvdemexEvent("sadv.save", "Smart Advisor", "", "Click on save button on any select investment option", DateTime.Now);
            solution = solution_SF;
            if (isExpandOP2)
            {
                Collapse(stOption2);
                isExpandOP2 = false;
                imgArrowOption2 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
            }
            if (isExpandOP3)
            {
                Collapse(stOption3);
                isExpandOP3 = false;
                imgArrowOption3 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
            }
            // The flag flips before the animation starts, so a quick second tap sees the new
            // state.
            if (isExpandOP1)
            {
                isExpandOP1 = false;
                Collapse(stOption1);
                imgArrowOption1 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
            }
            else
            {
                isExpandOP1 = true;
                Expand(stOption1, showGraphOption1);
                imgArrowOption1 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowUp.png");
            }

            var full = 0;
            if (Device.OS == TargetPlatform.Android)
            {
                full = (int)DeviceInfo.Current.ScreenHeightPixels;
            }
            else
            {
                full = (int)DeviceInfo.Current.ScreenHeight;
            }
            scMain.ScrollToAsync(FrameOption1, ScrollToPosition.Start, true);
        }

        /// <summary>
        /// Same accordion toggle for option 2: it stores MF, closes options 1 and 3 if open, and
        /// flips option 2.
        /// </summary>
        private void GridOption2_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.EvdemexEvent("sadv.save", "Smart Advisor", "", "Click on save button on any select investment option", DateTime.Now);
            solution = solution_MF;
            if (isExpandOP1)
            {
                Collapse(stOption1);
                isExpandOP1 = false;
                imgArrowOption1 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
            }
            if (isExpandOP3)
            {
                Collapse(stOption3);
                isExpandOP3 = false;
                imgArrowOption3 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
            }
            // Expand receives showGraphOption2, so the panel reserves room for the chart only when
            // BindingData loaded one.
            if (isExpandOP2)
            {
                isExpandOP2 = false;
                Collapse(stOption2);
                imgArrowOption2 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
            }
            else
            {
                isExpandOP2 = true;
                Expand(stOption2, showGraphOption2);
                imgArrowOption2 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowUp.png");
            }

            var full = 0;
            if (Device.OS == TargetPlatform.Android)
            {
                full = (int)DeviceInfo.Current.ScreenHeightPixels;
            }
            else
            {
                full = (int)DeviceInfo.Current.ScreenHeight;
            }
            scMain.ScrollToAsync(FrameOption1, ScrollToPosition.Start, true);
        }

        /// <summary>
        /// Same accordion toggle for option 3: it stores LR, closes options 1 and 2 if open, and
        /// flips option 3.
        /// </summary>
        private void GridOption3_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.EvdemexEvent("sadv.save", "Smart Advisor", "", "Click on save button on any select investment option", DateTime.Now);
            solution = solution_LR;
            if (isExpandOP1)
            {
                Collapse(stOption1);
                isExpandOP1 = false;
                imgArrowOption1 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
            }
            if (isExpandOP2)
            {
                Collapse(stOption2);
                isExpandOP2 = false;
                imgArrowOption2 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
            }
            // Closing an open option 3 leaves all three closed, while `solution` still holds LR.
            if (isExpandOP3)
            {
                isExpandOP3 = false;
                Collapse(stOption3);
                imgArrowOption3 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowDown.png");
            }
            else
            {
                isExpandOP3 = true;
                Expand(stOption3, showGraphOption3);
                imgArrowOption3 = ImageSource.FromResource("BrasaRex.Images.MutualFund.ArrowUp.png");
            }

            var full = 0;
            if (Device.OS == TargetPlatform.Android)
            {
                full = (int)DeviceInfo.Current.ScreenHeightPixels;
            }
            else
            {
                full = (int)DeviceInfo.Current.ScreenHeight;
            }
            scMain.ScrollToAsync(FrameOption1, ScrollToPosition.Start, true);
        }

        /// <summary>
        /// Adds one RowFundDetail per non-null entry, in list order, passing this page to each row.
        /// Null entries are skipped without a placeholder.
        /// </summary>
        private void SetRowFundDetail(StackLayout stack, List<RoboFundEntity> roboFundList)
        {
            foreach (var item in roboFundList)
            {
                if (item != null)
                {
                    stack.Children.Add(new RowFundDetail(this, item));
                }
            }
        }

        /// <summary>
        /// Opens the past-performance graph page. The work runs on a background task: it logs the
        /// access, copies the expected-return texts and the past-performance list into a new
        /// RoboPastPerformanceList, and queues the page push on the main thread. The outer catch
        /// only covers starting the task.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                Task.Run(async () =>
                {
                    try
                    {
                        // If logging throws, the inner catch ends the task before the page object
                        // is built, so no navigation happens.
                        await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.PASTPERFORMANCE);
                        RoboPastPerformanceList roboPastPerformanceList = new RoboPastPerformanceList();
                        roboPastPerformanceList.ExpectReturnDescTH = _roboSolution.ExpectReturnDescTH;
                        roboPastPerformanceList.ExpectReturnDescEN = _roboSolution.ExpectReturnDescEN;
                        roboPastPerformanceList.RoboPastPerformance = _roboSolution.PastPerformanceList;
                        FullWaitingSign.ShowWaitingSign(this);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithTabBar(this, new RoboGraphPerformance(roboPastPerformanceList));
                        });

                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception)
                    {

                    }
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Logs the dashboard access, then sends the investor type and the current `solution` to
        /// UpdateCustomer on a background task. On success, it pushes the recommendation page built
        /// from the returned customer.
        /// </summary>
        private void BtnNext_Clicked(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                RoboCustomerEntity roboCustomer = new RoboCustomerEntity();
                try
                {
                    // The waiting sign appears before any network call, so it also covers the
                    // logging request.
                    FullWaitingSign.ShowWaitingSign(this);
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.DASHBOARD);
                    // `roboCustomer` is replaced by the service result before navigation, so the
                    // initial empty entity is used only if the result itself is null.
                    var result = await PrinoMex.Current.Connection.UpdateCustomer(_roboSolution.InvestortypeID, solution);
                    roboCustomer = result;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The waiting sign is removed only after the next page is pushed. If the
                        // update throws, the catch below removes the sign.
                        await NavigationUtils.PushPageWithoutTabBar(this, new SMAGraphRecommed(roboCustomer));
                        FullWaitingSign.RemoveWaitingSign(this);
                    });

                }
                catch (Exception)
                {
                    // On any failure, the page stays as it is and only the waiting sign is
                    // removed, on the main thread.
                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                }
            });
        }
    }
}
