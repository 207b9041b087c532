/*
 * Shows recommended mutual fund actions by comparing a recommended model allocation with the
 * customer's current holdings. The constructor stores the passed-in lists and calls BindingData.
 * BindingData maps each recommended fund to an entity holding its current value, model value and
 * asset class. For each fund with a nonzero model value it then fetches fund info and adds a
 * display row to the collection the page binds to. Tapping a row opens the fund detail page in
 * investing or withdraw mode, chosen from the row's button text.
 */
using BrasaRex.Authentication;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Auth;
using BrasaRex.Views.Utils;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPortfolioRecommendList : ContentPage
    {
        private string accNo;
        private string accounFund;

        public ObservableCollection<recommendData> recommendDataList { get; set; }

        private MutualFundCutomerList mfList = new MutualFundCutomerList();
        private GraphEntity graph = new GraphEntity();
        private RoboCustomerEntity graphRecommend = new RoboCustomerEntity();
        private RoboFundList mfListRecommend = new RoboFundList();

        /// <summary>
        /// Three sections mean positive;negative;zero, and the negative section has no minus sign,
        /// so -1234.5 prints as "1,234.50" and zero as "0.00".
        /// </summary>
        private string settingFormat = "{0:#,##0.00;#,##0.00;0.00}";
        /// <summary>
        /// Same three-section layout with one decimal place, so 12.34 prints as "12.3" while zero
        /// still prints as "0.00".
        /// </summary>
        private string settingFormat2 = "{0:#,##0.0;#,##0.0;0.00}";

        public MyPortfolioRecommendList(MutualFundCutomerList MFList, RoboFundList MFListRecommend, GraphEntity Graph, RoboCustomerEntity GraphRecommend, string AccountFund)
        {


            mfList = MFList;
            graph = Graph;
            graphRecommend = GraphRecommend;
            mfListRecommend = MFListRecommend;
            accounFund = AccountFund;
            // Created before InitializeComponent and before the binding context is set, so the
            // XAML bindings find a collection that BindingData can fill later.
            recommendDataList = new ObservableCollection<recommendData>();
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;
            BindingData();

        }

        /// <summary>
        /// Guards OnAppearing; once set it stays true, so only the first call schedules a reload.
        /// </summary>
        bool isLoading = false;


        private async Task Loading()
        {
            try
            {
                // BindingData adds to the bound collection, so Loading runs it on the main thread
                // even though it is started from Task.Run.
                Device.BeginInvokeOnMainThread(() =>
                {
                    BindingData();
                    this.BindingContext = this;
                });
            }
            catch (Exception ex)
            {
            }
        }

        public void OnAppearing()
        {

            if (isLoading)
            {
                return;
            }

            isLoading = true;
            Task.Run(Loading);
        }


        private async void BindingData()
        {

            try
            {
                await PrinoMex.Current.Connection.GetListOfValues();
                List<MyPortRecommendEntity> data = new List<MyPortRecommendEntity>();
                foreach (var model in mfListRecommend.RoboFundRecommends)
                {
                    MyPortRecommendEntity e = new MyPortRecommendEntity();
                    e.FundCode = model.FundCode;
                    // Takes PortfolioVal from the first held fund with the same code, or zero when
                    // the customer does not hold the fund.
                    e.MyportValue = mfList.Fund.Where(x => x.FundCode == model.FundCode).Any() ? mfList.Fund.Where(x => x.FundCode == model.FundCode).FirstOrDefault().PortfolioVal : decimal.Zero;
                    // A missing RecMinSub becomes zero, and later zero-valued funds get no row at
                    // all.
                    e.ModelValue = !model.RecMinSub.HasValue ? decimal.Zero : model.RecMinSub.Value;
                    // decimal.Parse throws on non-numeric text; the outer empty catch then ends
                    // the whole build, and rows added so far stay in the list.
                    e.ModelAssetClassValue = decimal.Parse(model.FundLevelPercentage);
                    // An asset class matching none of these codes leaves AssetClassType and
                    // AssetClassName unset, so the row's group name is null.
                    if (model.assetClass == "MM")
                    {
                        e.AssetClassType = "MM";
                        e.AssetClassName = MutualFundResources.Cash_eq_NW;
                    }
                    else if (model.assetClass == "EQ")
                    {
                        e.AssetClassType = "EQ";
                        e.AssetClassName = MutualFundResources.Equity_NW;
                    }
                    else if (model.assetClass == "MIX")
                    {
                        e.AssetClassType = "MIX";
                        e.AssetClassName = MutualFundResources.Multi_asset_NW;

                    }
                    else if (model.assetClass == "FI")
                    {
                        e.AssetClassType = "FI";
                        e.AssetClassName = MutualFundResources.Fixed_income_NW;
                    }
                    else if (model.assetClass == "AI")
                    {
                        e.AssetClassType = "AI";
                        e.AssetClassName = MutualFundResources.Alternative_NW;
                    }
                    else if (model.assetClass == "OTH")
                    {
                        e.AssetClassType = "OTH";
                        e.AssetClassName = MutualFundResources.Other_NW;
                    }

                    data.Add(e);
                }
                if (data.Count > 0)
                {

                    foreach (var item in data)
                    {
                        // Fund info is requested one fund at a time, in recommendation order, only
                        // for funds whose model value is nonzero.
                        if (item.ModelValue != decimal.Zero)
                        {
                            var fundInfo = await PrinoMex.Current.Connection.GetFundInfoByFundCode(item.FundCode);
                            var objRecommendData = new recommendData();
                            objRecommendData.FundGroupName = item.AssetClassName;
                            objRecommendData.FundCode = item.FundCode;
                            objRecommendData.investAmount = String.Format(settingFormat, item.ModelValue);
                            objRecommendData.investPercent = SetValuePercentPieGraph(item.ModelAssetClassValue, 2);
                            objRecommendData.riskType = MutualFundResources.RiskLevel + " " + fundInfo.RiskLevel;
                            // Buy when the model value exceeds the current holding, otherwise
                            // Sell; for example, a model of 5,000 against a holding of 3,000 gives
                            // Buy, and the reverse gives Sell.
                            objRecommendData.txtBtn = item.ModelValue - item.MyportValue > decimal.Zero ? MutualFundResources.tabGroup_Fund_Transaction_Buy : MutualFundResources.tabGroup_Fund_Transaction_Sell;
                            // Uses >= while the text uses >, so an exactly equal value gets Sell
                            // text on a green button.
                            objRecommendData.bgBtn = item.ModelValue - item.MyportValue >= decimal.Zero ? (Color)Application.Current.Resources["GreenbtnColor"] : (Color)Application.Current.Resources["RedColor"];
                            objRecommendData.UriImage = MutualFundUtils.GetAssetCompImage(fundInfo.AssetCompany);
                            // Trimmed names longer than 30 characters are cut to their first 20
                            // characters plus "..."; names of 21 to 30 characters are kept whole.
                            objRecommendData.FundName = fundInfo.FundNameDisplay.Trim().Length > 30 ? fundInfo.FundNameDisplay.Trim().Substring(0,20) + "..." : fundInfo.FundNameDisplay.Trim();
                            recommendDataList.Add(objRecommendData);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Type 1 returns the grouped two-decimal form. Any other type rounds to one decimal
        /// through settingFormat2, parses that back and appends "% ", so 12.34 becomes "12.3% ".
        /// The later two-place rounding cannot change a one-decimal value.
        /// </summary>
        private string SetValuePercentPieGraph(decimal pieGraph, int type)
        {
            string data = "";
            if (type == 1)
            {
                data = String.Format(settingFormat, pieGraph);
            }
            else
            {
                pieGraph = Convert.ToDecimal(String.Format(settingFormat2, pieGraph));
                data = Math.Round(pieGraph, 2, MidpointRounding.ToEven).ToString().Trim() + "% ";
            }
            return data;
        }

        private async void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var listView = (ListView)sender;

                if (e.SelectedItem != null)
                {
                    var item = ((recommendData)e.SelectedItem);
                    var fundCode = item.FundCode;
                    var accNoFund = accounFund;
                    // Clearing the selection lets the same row fire ItemSelected again on a later
                    // tap; it also re-enters this handler with a null item, which the check above
                    // ignores.
                    listView.SelectedItem = null;

                    // The mode is chosen by comparing the row's button text with the localized Buy
                    // string set in BindingData.
                    var isInvest = (item.txtBtn == MutualFundResources.tabGroup_Fund_Transaction_Buy) ? MFFlowType.Investing : MFFlowType.Withdraw;
                   await Navigation.PushAsync(new MutualFundDetail(fundCode, accNoFund, isInvest));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Display row for the list, holding preformatted strings, the button color and the company
        /// image for one recommended fund.
        /// </summary>
        public class recommendData
        {
            public string FundGroupName { get; set; }
            public string FundCode { get; set; }
            public string FundName { get; set; }
            public string investAmount { get; set; }
            public string investPercent { get; set; }
            public string riskType { get; set; }
            public string txtBtn { get; set; }
            public Color bgBtn { get; set; }
            public ImageSource UriImage { get; set; }

            /// <summary>
            /// Built anew on each read, as the fallback image for the default icon key.
            /// </summary>
            public ImageSource UriImageSourceDefault => MutualFundUtils.GetAssetCompImage("iconDefault");
        }
    }
}
