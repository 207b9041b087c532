/*
 * Builds the expandable grouped fund list, switches the page between its transaction view and its
 * RSP Buy, Sell and Switch tabs, and opens the schedule detail page when an RSP row is tapped.
 * CheckExpand rebuilds groupDup from group on every call. TapGestureRecognizer_Tapped flips
 * IsExpand on the group entry at the same index as the tapped header and then rebuilds, so the two
 * collections must stay in the same order. The tab handlers store the chosen tab in
 * CurrentGroupFolwType and CurrentGroupFolwTypeAdd and start BindData in the background.
 * btnAddRSP_Clicked later reads CurrentGroupFolwTypeAdd to set FlowType, and OnBackButtonPressed
 * uses that FlowType to go back to the matching tab.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RSPMutualFund;
using BrasaRex.Views.Schedule;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {
        /// <summary>
        /// Makes one header per entry of group, in the same order. In the asset-company flow the
        /// header carries a logo and a shortened company name; otherwise it carries the group name.
        /// Only groups marked IsExpand get their funds added as children, so collapsing a group is
        /// just a rebuild without them.
        /// </summary>
        private void CheckExpand(MFFlowType mFFlowType)
        {
            // A fresh collection is assigned to ItemsSource on every call, so the list is re-bound
            // rather than updated in place.
            groupDup = new ObservableCollection<MutualFundGroupName>();
            if(mFFlowType == MFFlowType.groupFund_AssetMng)
            {
                foreach (var item in group)
                {
                    var mfT = new MutualFundGroupName();
                    mfT.UriImageSource = MutualFundUtils.GetAssetCompImage(item.AssetCompanyName);
                    mfT.AssetCompanyNameEN = item.AssetCompanyNameEN.Trim();
                    mfT.AssetCompanyNameTH = item.AssetCompanyNameTH.Trim();
                    // English names: trimmed length 60 gives the first 26 characters plus "...",
                    // 40 gives the first 30 plus "...", and 35 or less is shown whole. Thai names
                    // longer than 35 give the first 33 plus "...", otherwise the untrimmed Thai
                    // name. Substring counts from the untrimmed name.
                    mfT.AssetCompanyName = PrinoMex.Current.Language.ToUpper() == "EN" ? ( item.AssetCompanyNameEN.Trim().Length > 50 ?  item.AssetCompanyNameEN.Substring(0, 26) + "..." : item.AssetCompanyNameEN.Trim().Length > 35 ?  item.AssetCompanyNameEN.Substring(0, 30) + "..." : item.AssetCompanyNameEN.Trim()) : (item.AssetCompanyNameTH.Trim().Length > 35 ? item.AssetCompanyNameTH.Substring(0,33) + "..." : item.AssetCompanyNameTH);
                    // Down arrow by default, replaced by the up arrow when the group is expanded.
                    mfT.StateExpand = ImageSource.FromResource("BrasaRex.Images.MutualFund.MF_utilityDown.png");
                    if (item.IsExpand)
                    {
                        mfT.StateExpand = ImageSource.FromResource("BrasaRex.Images.MutualFund.MF_utilityUP.png");   
                        foreach (var itemIn in item.ToList())
                        {
                            var mfIn = new MutualFundInfoEntity();
                            // This assignment discards the new instance, so the trimmed names are
                            // written to the item taken from group, and that item is added.
                            mfIn = itemIn;
                            mfIn.FundNameEN = itemIn.FundNameEN.Trim();
                            mfIn.FundNameTH = itemIn.FundNameTH.Trim();
                            mfT.Add(mfIn);
                        }
                    }
                    // IsShow is true only in the asset-company flow; the fund-group branch sets it
                    // to false.
                    mfT.IsShow = true;
                    groupDup.Add(mfT);
                }
            }
            else
            {
                foreach (var item in group)
                {
                    // Fund-group flow: the header carries only the trimmed group name, with no
                    // logo and no shortened company name.
                    var mfT = new MutualFundGroupName();
                    mfT.FundGroupName = item.FundGroupName.Trim();
                    mfT.StateExpand = ImageSource.FromResource("BrasaRex.Images.MutualFund.MF_utilityDown.png");
                    if (item.IsExpand)
                    {
                        mfT.StateExpand = ImageSource.FromResource("BrasaRex.Images.MutualFund.MF_utilityUP.png");
                        foreach (var itemIn in item.ToList())
                        {
                            var mfIn = new MutualFundInfoEntity();
                            mfIn = itemIn;
                            mfIn.FundNameEN = itemIn.FundNameEN.Trim();
                            mfIn.FundNameTH = itemIn.FundNameTH.Trim();
                            mfT.Add(mfIn);
                        }
                    }
                    mfT.IsShow = false;
                    groupDup.Add(mfT);
                }
            }

            listDataGroupAsset.ItemsSource = groupDup;
            // Visibility is forced on only for the asset-company flow; in other flows the list
            // keeps whatever visibility it already had.
            if (mFFlowType == MFFlowType.groupFund_AssetMng)
            {
                CheckIsVisible("listDataGroupAsset", true);
            }
        }

        /// <summary>
        /// Finds the header by walking the template: the tapped StackLayout's first child must be
        /// an AbsoluteLayout, and that layout's third child a Label bound to a MutualFundGroupName.
        /// If the XAML layout changes, these casts return null. The index found in groupDup is used
        /// on group, which works because CheckExpand adds headers in group order.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var temp = (sender as StackLayout).Children[0] as AbsoluteLayout;
            var item = temp.Children[2] as Label;
            var whatitem = item.BindingContext as MutualFundGroupName;
            var index = groupDup.IndexOf(whatitem);
            group[index].IsExpand = !group[index].IsExpand;
            CheckExpand(CurrentGroupFolwType);
        }

        /// <summary>
        /// On iOS the font is referenced by family name; on other platforms it is referenced as
        /// "asset path#family".
        /// </summary>
        private string FontTap(bool bold)
        {

            string font;
            if (Device.RuntimePlatform == "iOS")
            {
                font = bold ? "DalviroCondensedBold" : "DalviroCondensed";
            }
            else
            {
                font = bold ? "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold" : "Fonts/DalviroCondensed.ttf#DalviroCondensed";
            }

            return font;
        }

        /// <summary>
        /// Highlights Buy in yellow with dark text and greys the other two tabs. It then shows the
        /// RSP tab controls and hides the transaction list, asset list and search box.
        /// </summary>
        private void groupBuy_Clicked(object sender, EventArgs e)
        {
            groupBuy.BackgroundColor = Color.FromRgb(255,213,0); 
            groupSell.BackgroundColor = Color.FromRgb(238, 238, 238); 
            groupSwitch.BackgroundColor = Color.FromRgb(238, 238, 238);
            groupBuy.TextColor = Color.FromRgb(58,52,51);
            groupSell.TextColor = Color.FromRgb(153, 153, 153);
            groupSwitch.TextColor = Color.FromRgb(153, 153, 153);
            // Visibility changes are queued to the main thread, so they may run after the
            // assignments below.
            Device.BeginInvokeOnMainThread(() =>
            {
                CheckIsVisible("TransMainTab", false);
                CheckIsVisible("listDataFund", false);
                CheckIsVisible("listDataGroupAsset", false);
                CheckIsVisible("SearchBox", false);
                CheckIsVisible("RSPMainTab", true);
                CheckIsVisible("listDataFundRSP", true);
                CheckIsVisible("btnAddRSP", true);
                CheckIsVisible("LblNoDataTabBuy", false);
                CheckIsVisible("listDataFundRSPSwitch", false);
            });
            // FlowType stays RSP while the tab list is showing. CurrentGroupFolwTypeAdd remembers
            // the tab so the Add button knows which flow to open.
            FlowType = MFFlowType.RSP;
            CurrentGroupFolwType = MFFlowType.RSP_Buy;

            CurrentGroupFolwTypeAdd = MFFlowType.RSP_Buy;
            // BindData runs on the thread pool and the handler does not await it, so the tab
            // switch returns before the data arrives.
            Task.Run(async () =>
            {
                await BindData(MFFlowType.Buy, false);
            });
        }

        /// <summary>
        /// Same steps as the Buy tab, with Sell highlighted and data bound for the Sell flow.
        /// </summary>
        private void groupSell_Clicked(object sender, EventArgs e)
        {
            groupSell.BackgroundColor = Color.FromRgb(255, 213, 0);
            groupBuy.BackgroundColor = Color.FromRgb(238, 238, 238);
            groupSwitch.BackgroundColor = Color.FromRgb(238, 238, 238);
            groupSell.TextColor = Color.FromRgb(58, 52, 51);
            groupBuy.TextColor = Color.FromRgb(153, 153, 153);
            groupSwitch.TextColor = Color.FromRgb(153, 153, 153);
            Device.BeginInvokeOnMainThread(() =>
            {
                CheckIsVisible("TransMainTab", false);
                CheckIsVisible("listDataFund", false);
                CheckIsVisible("listDataGroupAsset", false);
                CheckIsVisible("SearchBox", false);
                CheckIsVisible("RSPMainTab", true);
                CheckIsVisible("listDataFundRSP", true);
                CheckIsVisible("btnAddRSP", true);
                CheckIsVisible("LblNoDataTabBuy", false);
                CheckIsVisible("listDataFundRSPSwitch", false);
            });
            FlowType = MFFlowType.RSP;
            CurrentGroupFolwType = MFFlowType.RSP_Sell;

            CurrentGroupFolwTypeAdd = MFFlowType.RSP_Sell;
            Task.Run(async () =>
            {
                await BindData(MFFlowType.Sell, false);
            }); 
        }

        /// <summary>
        /// Same steps as the Buy tab, with Switch highlighted and data bound for the Switch flow.
        /// This is the only tab that also shows listDataFundRSPSwitch.
        /// </summary>
        private void groupSwitch_Clicked(object sender, EventArgs e)
        {
            groupSwitch.BackgroundColor = Color.FromRgb(255, 213, 0);
            groupBuy.BackgroundColor = Color.FromRgb(238, 238, 238);
            groupSell.BackgroundColor = Color.FromRgb(238, 238, 238);
            groupSwitch.TextColor = Color.FromRgb(58, 52, 51);
            groupBuy.TextColor = Color.FromRgb(153, 153, 153);
            groupSell.TextColor = Color.FromRgb(153, 153, 153);
            Device.BeginInvokeOnMainThread(() =>
            {
                CheckIsVisible("TransMainTab", false);
                CheckIsVisible("listDataFund", false);
                CheckIsVisible("listDataGroupAsset", false);
                CheckIsVisible("SearchBox", false);
                CheckIsVisible("RSPMainTab", true);
                CheckIsVisible("listDataFundRSP", true);
                CheckIsVisible("btnAddRSP", true);
                CheckIsVisible("LblNoDataTabBuy", false);
                CheckIsVisible("listDataFundRSPSwitch", true);
            });
            FlowType = MFFlowType.RSP;
            CurrentGroupFolwType = MFFlowType.RSP_Switch;


            CurrentGroupFolwTypeAdd = MFFlowType.RSP_Switch;
            Task.Run(async () =>
            {
                await BindData(MFFlowType.Switch, false);
            });
        }

        /// <summary>
        /// Turns the remembered tab into the matching add flow before firstSetUp runs. If none of
        /// the three tabs has been chosen, FlowType is left as it was.
        /// </summary>
        private void btnAddRSP_Clicked(object sender, EventArgs e)
        {
            switch (CurrentGroupFolwTypeAdd)
            {
                case MFFlowType.RSP_Buy:
                    FlowType = MFFlowType.RSP_Buy;
                    break;
                case MFFlowType.RSP_Sell:
                    FlowType = MFFlowType.RSP_Sell;
                    break;
                case MFFlowType.RSP_Switch:
                    FlowType = MFFlowType.RSP_Switch;
                    break;
            }
            firstSetUp();
        }

        /// <summary>
        /// Stores the text in the entity's ScheduleDisplay and returns it. Weekly is checked first,
        /// then complete monthly, then a one-time start date.
        /// </summary>
        private string GetScheduleDisplay(RSPMutualFundEntity rspentity)
        {
            if (rspentity.ScheduleType == "W")
            {
                // DayOfWeek is inserted as received, with no parsing.
                rspentity.ScheduleDisplay = $"{TransferResources.schedule_recurring_weekly}, {TransferResources.schedule_label_subrecurring} {rspentity.DayOfWeek}";
                return rspentity.ScheduleDisplay;
            }

            // The monthly text is built only when DayOfMonth, StartDate and EndDate are all
            // present. Otherwise the entity falls through to the one-time check below.
            if (rspentity.ScheduleType == "M" && rspentity.DayOfMonth != null && rspentity.StartDate != null && rspentity.EndDate != null)
            {
                // When DayOfMonth contains "Last" or the Thai text tested here, it is not a
                // number, so it is shown unchanged.
                if (rspentity.DayOfMonth.Contains("Last") || rspentity.DayOfMonth.Contains("สุดท้าย"))
                {
                    rspentity.ScheduleDisplay = $"{TransferResources.schedule_recurring_monthly}, {TransferResources.schedule_label_subrecurring} {rspentity.DayOfMonth}";
                    return rspentity.ScheduleDisplay;
                }

                // Parsing as decimal normalises the day, so "05" is shown as 5.
                rspentity.ScheduleDisplay = $"{TransferResources.schedule_recurring_monthly}, {TransferResources.schedule_label_subrecurring} {decimal.Parse(rspentity.DayOfMonth).ToString()}";
                return rspentity.ScheduleDisplay;
            }

            // Reached by every entity that is neither weekly nor a complete monthly one, including
            // monthly entities with a missing field. StartDate must match yyyyMMdd exactly under
            // theCultureInfo.
            if (DateTime.TryParseExact(rspentity.StartDate, "yyyyMMdd", theCultureInfo, System.Globalization.DateTimeStyles.None, out DateTime result))
            {
                rspentity.ScheduleDisplay = $"{TransferResources.schedule_recurring_one_time}, {result.ToDateStringFormat(0, false)}";
                return rspentity.ScheduleDisplay;
            }

            // When StartDate does not parse, the entity's existing ScheduleDisplay is returned
            // unchanged.
            return rspentity.ScheduleDisplay;
        }

        /// <summary>
        /// While an add flow is open, back returns to its tab and returns true, which consumes the
        /// press. The tab handler resets FlowType to RSP, so a second back press returns false and
        /// the default navigation happens.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (FlowType == MFFlowType.RSP_Buy || FlowType == MFFlowType.RSP_Sell || FlowType == MFFlowType.RSP_Switch)
            {
                switch (FlowType)
                {
                    case MFFlowType.RSP_Buy:
                        groupBuy_Clicked(groupBuy, EventArgs.Empty);
                        break;
                    case MFFlowType.RSP_Sell:
                        groupSell_Clicked(groupSell, EventArgs.Empty);
                        break;
                    case MFFlowType.RSP_Switch:
                        groupSwitch_Clicked(groupSwitch, EventArgs.Empty);
                        break;
                    default:
                        break;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// async void event handler. Any exception in it is caught and ignored, so a failed open
        /// leaves the user on this page.
        /// </summary>
        private async void OnSelectedRSP(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem below raises this event again with null, which this check
                // ignores. Clearing it also lets the same row be tapped a second time.
                if (e.SelectedItem != null)
                {

                    var selectedlist = e.SelectedItem as ScheduleRowItem;
                    if (selectedlist != null && selectedlist != null)
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        // The RSP master data is initialised before the detail page is built.
                        await RSPMasterModel.Current.Init();
                        // Switch rows need the asset company of the target fund. It is looked up
                        // in mfList, which is loaded from the connection when it is null or empty
                        // and reused on later taps.
                        if (selectedlist.Entity.TranCode == RSPTranCode.Switch)
                        {
                            MutualFundInfoList fundByName;
                            if (mfList == null)
                            {
                                try
                                {
                                    // Only this first load has its own catch; if it fails, mfList
                                    // stays null.
                                    fundByName = await connection.ListFundInfoByFundName(null, false);
                                    mfList = fundByName;
                                } catch (Exception)
                                {
                                }
                            } else if (mfList.FundInfo.Count == 0)
                            {
                                fundByName = await connection.ListFundInfoByFundName(null, false);
                                mfList = fundByName;
                            }  else
                            {
                                fundByName = mfList;
                            }
                            var selectedFund = new MutualFundInfoList();
                            // Fund codes are compared after trimming both sides. The first match
                            // supplies ToAssetCompany, and with no match the index access throws
                            // into the outer catch.
                            selectedFund.FundInfo = mfList.FundInfo.Where(x => x.FundCode.Trim() == selectedlist.Entity.ToFundCode.Trim()).ToList();
                            selectedlist.Entity.ToAssetCompany = selectedFund.FundInfo[0].AssetCompany;
                        }
                        // The waiting sign is removed before the push, so it is not left over the
                        // detail page.
                        FullWaitingSign.RemoveWaitingSign(this);
                        await this.PushPageWithoutTabBar(new ScheduleDetailPage(selectedlist.Entity, MFAccount));
                    }

                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Shows or hides a named control. It writes IsVisible only when the value differs, so no
        /// change notification fires for a no-op. Names not listed here are ignored, and any
        /// exception is swallowed.
        /// </summary>
        private void CheckIsVisible(string nameAction, bool isStatus)
        {
            try
            {
                switch (nameAction)
                {
                    case "TransMainTab":
                        if (this.TransMainTab.IsVisible != isStatus) this.TransMainTab.IsVisible = isStatus;
                        break;
                    case "listDataFund":
                        if (this.listDataFund.IsVisible != isStatus) this.listDataFund.IsVisible = isStatus;
                        break;
                    case "listDataGroupAsset":
                        if (this.listDataGroupAsset.IsVisible != isStatus) this.listDataGroupAsset.IsVisible = isStatus;
                        break;
                    case "SearchBox":
                        if (this.SearchBox.IsVisible != isStatus) this.SearchBox.IsVisible = isStatus;
                        break;
                    case "RSPMainTab":
                        if (this.RSPMainTab.IsVisible != isStatus) this.RSPMainTab.IsVisible = isStatus;
                        break;
                    case "listDataFundRSP":
                        if (this.listDataFundRSP.IsVisible != isStatus) this.listDataFundRSP.IsVisible = isStatus;
                        break;
                    case "btnAddRSP":
                        if (this.btnAddRSP.IsVisible != isStatus) this.btnAddRSP.IsVisible = isStatus;
                        break;
                    case "LblNoDataTabBuy":
                        if (this.LblNoDataTabBuy.IsVisible != isStatus) this.LblNoDataTabBuy.IsVisible = isStatus;
                        break;
                    case "listDataFundRSPSwitch":
                        if (this.listDataFundRSPSwitch.IsVisible != isStatus) this.listDataFundRSPSwitch.IsVisible = isStatus;
                        break;
                    case "lineTabBuy":
                        if (this.lineTabBuy.IsVisible != isStatus) this.lineTabBuy.IsVisible = isStatus;
                        break;
                    case "lineTabSell":
                        if (this.lineTabSell.IsVisible != isStatus) this.lineTabSell.IsVisible = isStatus;
                        break;
                    case "lineTabSwitch":
                        if (this.lineTabSwitch.IsVisible != isStatus) this.lineTabSwitch.IsVisible = isStatus;
                        break;
                    case "lineTabRSP":
                        if (this.lineTabRSP.IsVisible != isStatus) this.lineTabRSP.IsVisible = isStatus;
                        break;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
