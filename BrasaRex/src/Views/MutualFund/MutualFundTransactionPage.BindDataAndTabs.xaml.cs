/*
 * Loads and shows the mutual fund lists behind the page's Buy, Sell, Switch and RSP tabs, and the
 * fund, asset-company and fund-type groupings inside them. Tab handlers restyle the tabs, set
 * FlowType and call firstSetUp, which resets the page's lists and starts BindData on a worker
 * thread without awaiting it. BindData branches on FlowType to fetch the fund catalogue, the
 * account's holdings or the active RSP plans, and sends most UI changes back through
 * BeginInvokeOnMainThread. The group buttons reload through BindData only when tapped, while
 * BindData calls them with a null sender just to switch the visible list. OnTextChanged reruns
 * BindData as a search so SearchFund can filter the cached catalogue by fund code, and OnSelected
 * opens MutualFundDetail for a tapped fund. FlowType, CurrentGroupFolwType, mfList,
 * RSPMutualFundList and the bound mutualfundList are shared across all of these, so FlowType must
 * be set before firstSetUp runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.RSPMutualFund;
using BrasaRex.Views.MutualFund.FundGroup;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrasaRex.Views.Transfer;
using Xamarin.Essentials;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {


        /// <summary>
        /// Fills the list for the current FlowType; groupType picks which grouping to show, and
        /// searchFlag true (passed by OnTextChanged) skips the full-screen waiting sign so typing
        /// is not blocked. Callers start it through Task.Run without awaiting, so it runs off the
        /// UI thread.
        /// </summary>
        async Task BindData(MFFlowType groupType, bool searchFlag)
        {
            try
            {
                if (!searchFlag) FullWaitingSign.ShowWaitingSign(this);

                bool setClearCache = false;




                // Buy and RSP_Buy share the full fund catalogue from the server, Sell and Switch
                // list only the account's holdings, and RSP lists the active plans.
                if (FlowType == MFFlowType.Buy || FlowType == MFFlowType.RSP_Buy)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SearchData.Text = "";

                    });
                    // The catalogue is fetched only when nothing usable is cached: mfList is null,
                    // or it holds no funds; otherwise searches reuse the list already in memory. A
                    // failure on the first fetch is swallowed and leaves mfList null, so the guard
                    // below skips binding.
                    if (mfList == null)
                    {
                        try
                        {
                            mfList = await connection.ListFundInfoByFundName(null, false);
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        mfList = mfList.FundInfo.Count == 0 ? await connection.ListFundInfoByFundName(null, false) : mfList;
                    }
                 
                    // Binding goes ahead only on a non-error response with at least one fund;
                    // otherwise the shown list is left as it is.
                    if (mfList != null && !mfList.IsError() && mfList.FundInfo != null && mfList.FundInfo.Count > 0)
                    {
                        // checkMFInfo must run before SearchFund, because the search calls ToLower
                        // on FundCode and this filter drops funds whose FundCode is null.
                        checkMFInfo();

                        // SearchFund returns either a new list of fund-code matches or mfList
                        // itself when the search text is shorter than three characters.
                        var result = SearchFund();

                        switch (groupType)
                        {
                            case MFFlowType.groupFund_Fund:
                                // The fund list is rebuilt from scratch on each call, and the
                                // MutualFundUtils cache is cleared along with it.
                                mutualfundList.Clear();
                                MutualFundUtils.ClearCache();
                                CurrentGroupFolwType = MFFlowType.groupFund_Fund;
                                if (result != null)
                                {
                                    // Each entry gets its English and Thai names trimmed and an
                                    // image chosen from its AssetCompany before it is added to the
                                    // bound list.
                                    foreach (var fund in result.FundInfo)
                                    {
                                        MutualFundInfoEntity info = new MutualFundInfoEntity();

                                        info = fund;
                                        info.FundNameEN = fund.FundNameEN.Trim();
                                        info.FundNameTH = fund.FundNameTH.Trim();
                                        info.UriImageSource = MutualFundUtils.GetAssetCompImage(fund.AssetCompany);
                                        mutualfundList.Add(info);
                                    }
                                }
                                else
                                {
                                    foreach (var fund in mfList.FundInfo)
                                    {
                                        MutualFundInfoEntity info = new MutualFundInfoEntity();
                                        info = fund;
                                        info.FundNameEN = fund.FundNameEN.Trim();
                                        info.FundNameTH = fund.FundNameTH.Trim();
                                        info.UriImageSource = MutualFundUtils.GetAssetCompImage(fund.AssetCompany);
                                        mutualfundList.Add(info);
                                    }
                                }
                                
                                break;
                            // The asset-company and fund-type views are shown by their handlers,
                            // queued on the UI thread with a null sender so they only restyle the
                            // buttons and clear the grouped list without starting another
                            // BindData.
                            case MFFlowType.groupFund_AssetMng:
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    groupAssetMange_Clicked(null, null);
                                });

                                break;
                            case MFFlowType.groupFund_FundType:
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    gropFundType_Clicked(null, null);
                                });
                                break;
                        }
                    }
                }
                else if (FlowType == MFFlowType.Sell || FlowType == MFFlowType.Switch || FlowType == MFFlowType.RSP_Sell || FlowType == MFFlowType.RSP_Switch)
                {
                    // In Sell and Switch the group handlers are queued here to show the chosen
                    // list; called by the page (no sender) they load nothing themselves.
                    switch (groupType)
                    {
                        case MFFlowType.groupFund_Fund:
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                groupFund_Clicked(null, null);

                            });

                            break;
                        case MFFlowType.groupFund_AssetMng:
                        case MFFlowType.groupFund_FundType:
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                groupAssetMange_Clicked(null, null);
                            });
                            break;
                    }
                    // This uses PrinoMex.Current.Connection, not the page's connection
                    // field. MFAccount must be set before this point, or AccNo throws.
                    var mfAccount = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(MFAccount.AccNo);
                    List<MutualFundGroupEntity> mfGroup = new List<MutualFundGroupEntity>();
                    List<MutualFundInfoEntity> infoEntities = new List<MutualFundInfoEntity>();
                    if (mfAccount != null && mfAccount.Fund != null && mfAccount.Fund.Count > 0)
                    {
                        // Holdings are bucketed by AssetCompany. For example, three funds from two
                        // companies give two groups; the groups themselves are not kept.
                        var b = mfAccount.Fund.GroupBy(y => y.AssetCompany)?.
                                 Select(t => new MutualFundGroupEntity
                                 {
                                     AssetCompany = t.Key,
                                     FundInfo = t.Select(s => s.FundInfo).ToList()
                                 });
                        mfGroup = b.ToList();
                        // Only holdings with a non-null FundInfo are listed; when the account
                        // returns no funds, infoEntities stays empty and nothing is added.
                        infoEntities = mfAccount.Fund.Select(s => s.FundInfo).Where(f => f != null).ToList();
                    }
                    // The holdings' funds fill the fund list that the handler above showed.
                    Device.BeginInvokeOnMainThread(() => infoEntities.ForEach(mutualfundList.Add));

                }

                else if (FlowType == MFFlowType.RSP)
                {
                    // Active plans are fetched when none are cached or the cached set is empty;
                    // firstSetUp sets RSPMutualFundList to null, so each entry into the RSP tab
                    // fetches again.
                    if (RSPMutualFundList == null)
                    {
                        RSPMutualFundList = await connection.ListActiveRSPMutualFundTransaction(PrinoMex.Current.CustomerProfile.CIFID, MFAccount.AccNo);
                    }
                    else
                    {
                        RSPMutualFundList = RSPMutualFundList.RSPMutualFund.Count == 0 ? await connection.ListActiveRSPMutualFundTransaction(PrinoMex.Current.CustomerProfile.CIFID, MFAccount.AccNo) : RSPMutualFundList;
                    }
                    // RSPMasterModel is initialised every time this branch runs, before the result
                    // is checked and shown.
                    await RSPMasterModel.Current.Init();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SearchData.Text = "";
                        // The add button stays disabled until a successful, non-empty plan list
                        // has been set up below.
                        btnAddRSP.IsEnabled = false;
                    });
                    // rspList is cleared here, before the result is checked, so an error response
                    // leaves it empty.
                    rspList.Clear();
                    // Error code "0000" counts as success: SetUpRSPData runs on the UI thread and
                    // the add button is re-enabled only when at least one plan came back,
                    // otherwise SetUpNoData shows the empty state.
                    if (RSPMutualFundList.ErrorCode == "0000")
                    {
                        if (RSPMutualFundList != null && RSPMutualFundList.RSPMutualFund != null && RSPMutualFundList.RSPMutualFund.Count > 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                SetUpRSPData();
                                btnAddRSP.IsEnabled = true;

                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                SetUpNoData();
                            });
                        }
                    }
                    else if (RSPMutualFundList.ErrorCode == "M0492")
                    {
                        // After this alert is dismissed the page leaves: it pops when the
                        // navigation stack holds pages and otherwise goes to the overview page.
                        await DisplayAlert("", TransferResources.transfer_rsp_downtime_notify, StringResources.error_button_ok);
                        if (Navigation.NavigationStack != null && Navigation.NavigationStack.Count > 0)
                        {
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            NavigationUtils.GoToOverviewPage();
                        }
                    }
                    else
                    {
                        // Any other error code shows the server's message when it has one, or the
                        // generic unexpected-error text, then leaves the page the same way.
                        if (!RSPMutualFundList.ErrorMessage.IsNullOrEmpty() || !RSPMutualFundList.ErrorMessage.IsNullOrEmptyOrWhiteSpace())
                        {
                            await DisplayAlert("", RSPMutualFundList.ErrorMessage, StringResources.error_button_ok);
                        }
                        else
                        {
                            await DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                        }

                        if (Navigation.NavigationStack != null && Navigation.NavigationStack.Count > 0)
                        {
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            NavigationUtils.GoToOverviewPage();
                        }
                    }
                }

                // The waiting sign is removed on every exit, including searches where it was never
                // shown.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
                // Any failure in the branches ends here: the waiting sign is taken down and
                // nothing is shown to the user.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }


        /// <summary>
        /// Keeps only funds with AssetCompany, FundCode, FundNameEN and FundGroupCode all set,
        /// replacing mfList.FundInfo in place; for example a catalogue of ten funds where two lack
        /// FundGroupCode leaves eight.
        /// </summary>
        void checkMFInfo()
        {
            mfList.FundInfo = mfList.FundInfo.Where(x => x.AssetCompany != null &&
                    x.FundCode != null &&
                    x.FundNameEN != null &&
                    x.FundGroupCode != null).ToList();
        }

        /// <summary>
        /// Filters the cached catalogue by the search text: with three or more characters after
        /// trimming it returns a new list of funds whose FundCode contains the text ignoring case,
        /// so "abc" matches a code such as "XABC1". With "ab", an empty text, or if filtering
        /// throws, it returns mfList itself.
        /// </summary>
        MutualFundInfoList SearchFund()
        {
            MutualFundInfoList result = new MutualFundInfoList();
            result.FundInfo = new List<MutualFundInfoEntity>();
            try
            {
                string txtSearch = SearchText.GetValueOrDefault("").Trim();
                if (!string.IsNullOrEmpty(txtSearch) && txtSearch.Length >= 3)
                {
                    result.FundInfo = mfList.FundInfo.Where(x => x.FundCode.ToLower().IndexOf(txtSearch.ToLower(), StringComparison.OrdinalIgnoreCase) != -1).ToList();
                    return result;
                }
            }
            catch (Exception) { }

            return mfList;
        }

        /// <summary>
        /// Reruns BindData as a search when the catalogue is loaded with funds and the new text has
        /// three or more characters, or when the text is cleared so the full list comes back. For
        /// example typing "A" then "AB" starts nothing, and "ABC" starts a filtered rebind.
        /// </summary>
        protected void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                if ((mfList != null && mfList != null && mfList.FundInfo.Count > 0 && e.NewTextValue.Length >= 3) || (e.NewTextValue.Length == 0 && mfList != null))
                {

                    // The rebind keeps the grouping the user is on; any other value of
                    // CurrentGroupFolwType falls back to the plain fund list.
                    switch (CurrentGroupFolwType)
                    {
                        case MFFlowType.groupFund_Fund:
                            // Each rebind is started on a worker thread and not awaited, so this
                            // handler returns at once.
                            Task.Run(async () => { await BindData(MFFlowType.groupFund_Fund, true); });
                            break;
                        case MFFlowType.groupFund_AssetMng:
                            Task.Run(async () => { await BindData(MFFlowType.groupFund_AssetMng, true); });
                            break;
                        case MFFlowType.groupFund_FundType:
                            Task.Run(async () => { await BindData(MFFlowType.groupFund_FundType, true); });
                            break;
                        default:
                            Task.Run(async () => { await BindData(MFFlowType.groupFund_Fund, true); });
                            break;
                    }


                }
                // Raised on every text change, whether or not a rebind was started.
                OnPropertyChanged(nameof(mutualfundList));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens the detail page for a tapped fund, passing its FundCode, the account number and
        /// the flow type.
        /// </summary>
        async void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                ListView lv = (ListView)sender;
                if (e.SelectedItem != null)
                {

                    // The item is cast to MutualFundInfoEntity, the type BindData adds to
                    // mutualfundList.
                    var select = (MutualFundInfoEntity)e.SelectedItem;


                    var fundCode = select.FundCode;
                    var accNo = MFAccount.AccNo;
                    // Clearing the selection lets the same row be tapped again; the selection
                    // event this raises has a null item and is ignored by the check above.
                    lv.SelectedItem = null;
                    // RSP_Buy, RSP_Sell and RSP_Switch map to Buy, Sell and Switch, and any other
                    // value passes through unchanged; the mapped value is stored back into
                    // FlowType, so the page stays in the plain flow afterwards.
                    FlowType = FlowType == MFFlowType.RSP_Buy ? MFFlowType.Buy : FlowType == MFFlowType.RSP_Sell ? MFFlowType.Sell : FlowType == MFFlowType.RSP_Switch ? MFFlowType.Switch : FlowType;

                    await Navigation.PushAsync(new MutualFundDetail(fundCode, accNo, FlowType));

                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Switches to the Sell tab: the chosen tab gets dark text and FontTap(true), the other
        /// three grey text and FontTap(false).
        /// </summary>
        private void TabSell_Click(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CheckIsVisible("lineTabBuy", false);
                CheckIsVisible("lineTabSell", true);
                CheckIsVisible("lineTabSwitch", false);
                CheckIsVisible("lineTabRSP", false);
                CheckIsVisible("TransMainTab", true);
                CheckIsVisible("listDataFund", true);
                CheckIsVisible("SearchBox", true);
                CheckIsVisible("RSPMainTab", false);
                CheckIsVisible("listDataFundRSP", false);
                CheckIsVisible("btnAddRSP", false);
                CheckIsVisible("LblNoDataTabBuy", false);
                CheckIsVisible("listDataFundRSPSwitch", false);
            });
            TabBuy.TextColor = Color.FromRgb(153, 153, 153);
            TabSell.TextColor = Color.FromRgb(58, 52, 51);
            TabSwitch.TextColor = Color.FromRgb(153, 153, 153);
            TabRSP.TextColor = Color.FromRgb(153, 153, 153);

            TabBuy.FontFamily = FontTap(false);
            TabSell.FontFamily = FontTap(true);
            TabSwitch.FontFamily = FontTap(false);
            TabRSP.FontFamily = FontTap(false);
            // FlowType must be set before firstSetUp, which branches on it and starts the BindData
            // that reads it.
            FlowType = MFFlowType.Sell;

            firstSetUp();
        }

        /// <summary>
        /// Same pattern as the Sell tab, but for Buy; it also replaces the cached catalogue before
        /// firstSetUp runs.
        /// </summary>
        private void TabBuy_Click(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CheckIsVisible("lineTabBuy", true);
                CheckIsVisible("lineTabSell", false);
                CheckIsVisible("lineTabSwitch", false);
                CheckIsVisible("lineTabRSP", false);
                CheckIsVisible("TransMainTab", true);
                CheckIsVisible("listDataFund", true);
                CheckIsVisible("SearchBox", true);
                CheckIsVisible("RSPMainTab", false);
                CheckIsVisible("listDataFundRSP", false);
                CheckIsVisible("btnAddRSP", false);
                CheckIsVisible("LblNoDataTabBuy", false);
                CheckIsVisible("listDataFundRSPSwitch", false);
            });
            TabBuy.TextColor = Color.FromRgb(58, 52, 51);
            TabSell.TextColor = Color.FromRgb(153, 153, 153);
            TabSwitch.TextColor = Color.FromRgb(153, 153, 153);
            TabRSP.TextColor = Color.FromRgb(153, 153, 153);

            TabBuy.FontFamily = FontTap(true);
            TabSell.FontFamily = FontTap(false);
            TabSwitch.FontFamily = FontTap(false);
            TabRSP.FontFamily = FontTap(false);
            FlowType = MFFlowType.Buy;

            mfList = new MutualFundInfoList();

            firstSetUp();
        }

        /// <summary>
        /// Same pattern as the other trade tabs, ending with FlowType set to Switch.
        /// </summary>
        private void TabSwitch_Click(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CheckIsVisible("lineTabBuy", false);
                CheckIsVisible("lineTabSell", false);
                CheckIsVisible("lineTabSwitch", true);
                CheckIsVisible("lineTabRSP", false);
                CheckIsVisible("TransMainTab", true);
                CheckIsVisible("listDataFund", true);
                CheckIsVisible("SearchBox", true);
                CheckIsVisible("RSPMainTab", false);
                CheckIsVisible("listDataFundRSP", false);
                CheckIsVisible("btnAddRSP", false);
                CheckIsVisible("LblNoDataTabBuy", false);
                CheckIsVisible("listDataFundRSPSwitch", false);
            });
            TabBuy.TextColor = Color.FromRgb(153, 153, 153);
            TabSell.TextColor = Color.FromRgb(153, 153, 153);
            TabSwitch.TextColor = Color.FromRgb(58, 52, 51);
            TabRSP.TextColor = Color.FromRgb(153, 153, 153);

            TabBuy.FontFamily = FontTap(false);
            TabSell.FontFamily = FontTap(false);
            TabSwitch.FontFamily = FontTap(true);
            TabRSP.FontFamily = FontTap(false);
            FlowType = MFFlowType.Switch;

            firstSetUp();
        }

        /// <summary>
        /// Enters the RSP tab only after CheckRSPDownTime returns no error; otherwise its error
        /// message is shown and the current tab, lists and FlowType stay as they were.
        /// </summary>
        private async void TabRSP_Click(object sender, EventArgs e)
        {

            try
            {

                ResultEntity result = await connection.CheckRSPDownTime();
                if (!result.IsError())
                {
                    // Only the tab underlines are set here; firstSetUp's RSP branch shows the RSP
                    // views and hides the trade lists.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CheckIsVisible("lineTabBuy", false);
                        CheckIsVisible("lineTabSell", false);
                        CheckIsVisible("lineTabSwitch", false);
                        CheckIsVisible("lineTabRSP", true);

                    });
                    TabBuy.TextColor = Color.FromRgb(153, 153, 153);
                    TabSell.TextColor = Color.FromRgb(153, 153, 153);
                    TabSwitch.TextColor = Color.FromRgb(153, 153, 153);
                    TabRSP.TextColor = Color.FromRgb(58, 52, 51);

                    TabBuy.FontFamily = FontTap(false);
                    TabSell.FontFamily = FontTap(false);
                    TabSwitch.FontFamily = FontTap(false);
                    TabRSP.FontFamily = FontTap(true);

                    // mutualfundList is emptied so no trade-tab funds remain behind the RSP views.
                    mutualfundList.Clear();
                    FlowType = MFFlowType.RSP;

                    firstSetUp();

                }
                else
                {
                    await DisplayAlert("", result.ErrorMessage, StringResources.error_button_ok);
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Selects the fund grouping: yellow background and dark text on its button, grey on the
        /// other two, and the flat fund list is shown.
        /// </summary>
        void groupFund_Clicked(object sender, EventArgs e)
        {
            groupFund.BackgroundColor = Color.FromRgb(255, 213, 0);
            groupAssetManage.BackgroundColor = Color.FromRgb(238, 238, 238);
            groupFundType.BackgroundColor = Color.FromRgb(238, 238, 238);

            groupFund.TextColor = Color.FromRgb(58, 52, 51);
            groupAssetManage.TextColor = Color.FromRgb(153, 153, 153);
            groupFundType.TextColor = Color.FromRgb(153, 153, 153);

            // These visibility calls are not queued to the UI thread here; when BindData calls
            // this handler it already queues the whole call there.
            CheckIsVisible("listDataFund", true);
            CheckIsVisible("listDataGroupAsset", false);

            mutualfundList.Clear();
            CurrentGroupFolwType = MFFlowType.groupFund_Fund;
            // A tap loads the list; BindData calls the handlers with no sender only to show it.
            // Not awaited. BindData does its UI changes through BeginInvokeOnMainThread because it
            // runs on a worker thread.
            if (sender != null)
                Task.Run(async () => { await BindData(MFFlowType.groupFund_Fund, false); });
        }

        /// <summary>
        /// Selects the asset-company grouping and shows the grouped list, clearing group so it can
        /// be refilled; BindData also uses this handler for the fund-type choice in Sell and
        /// Switch.
        /// </summary>
        void groupAssetMange_Clicked(object sender, EventArgs e)
        {
            groupFund.BackgroundColor = Color.FromRgb(238, 238, 238);
            groupAssetManage.BackgroundColor = Color.FromRgb(255, 213, 0);
            groupFundType.BackgroundColor = Color.FromRgb(238, 238, 238);

            groupFund.TextColor = Color.FromRgb(153, 153, 153);
            groupAssetManage.TextColor = Color.FromRgb(58, 52, 51);
            groupFundType.TextColor = Color.FromRgb(153, 153, 153);

            Device.BeginInvokeOnMainThread(() =>
            {

                CheckIsVisible("TransMainTab", true);
                CheckIsVisible("listDataFund", false);
                CheckIsVisible("listDataGroupAsset", true);
                CheckIsVisible("SearchBox", true);
                CheckIsVisible("RSPMainTab", false);
                CheckIsVisible("listDataFundRSP", false);
                CheckIsVisible("btnAddRSP", false);
                CheckIsVisible("listDataFundRSPSwitch", false);
            });

            group.Clear();
            CurrentGroupFolwType = MFFlowType.groupFund_AssetMng;
            if (sender != null)
                Task.Run(async () => { await BindData(MFFlowType.groupFund_AssetMng, false); });
        }

        /// <summary>
        /// Selects the fund-type grouping; it shows the same grouped list view as the asset-company
        /// handler and differs only in the highlighted button and the CurrentGroupFolwType it sets.
        /// </summary>
        void gropFundType_Clicked(object sender, EventArgs e)
        {
            groupFund.BackgroundColor = Color.FromRgb(238, 238, 238);
            groupAssetManage.BackgroundColor = Color.FromRgb(238, 238, 238);
            groupFundType.BackgroundColor = Color.FromRgb(255, 213, 0);

            groupFund.TextColor = Color.FromRgb(153, 153, 153);
            groupAssetManage.TextColor = Color.FromRgb(153, 153, 153);
            groupFundType.TextColor = Color.FromRgb(58, 52, 51);

            Device.BeginInvokeOnMainThread(() =>
            {

                CheckIsVisible("TransMainTab", true);
                CheckIsVisible("listDataFund", false);
                CheckIsVisible("listDataGroupAsset", true);
                CheckIsVisible("SearchBox", true);
                CheckIsVisible("RSPMainTab", false);
                CheckIsVisible("listDataFundRSP", false);
                CheckIsVisible("btnAddRSP", false);
                CheckIsVisible("listDataFundRSPSwitch", false);
            });

            group.Clear();
            CurrentGroupFolwType = MFFlowType.groupFund_FundType;
            if (sender != null)
                Task.Run(async () => { await BindData(MFFlowType.groupFund_FundType, false); });
        }

        /// <summary>
        /// Resets the page for the tab just chosen: trade tabs get the fund grouping selected and
        /// the catalogue loaded again, while RSP gets the Buy group selected and its plans fetched
        /// anew. Both branches start BindData on a worker thread without awaiting it.
        /// </summary>
        void firstSetUp()
        {
            if (FlowType != MFFlowType.RSP)
            {
                // A null search text becomes empty so later reads of it are not null; text already
                // typed is kept.
                SearchData.Text = SearchData.Text ?? "";

                groupFund.BackgroundColor = Color.FromRgb(255, 213, 0);
                groupAssetManage.BackgroundColor = Color.FromRgb(238, 238, 238);
                groupFundType.BackgroundColor = Color.FromRgb(238, 238, 238);
                groupAssetManage.TextColor = Color.FromRgb(153, 153, 153);
                groupFundType.TextColor = Color.FromRgb(153, 153, 153);
                groupFund.TextColor = Color.FromRgb(58, 52, 51);

                Device.BeginInvokeOnMainThread(() =>
                {
                    CheckIsVisible("TransMainTab", true);
                    CheckIsVisible("listDataFund", true);
                    CheckIsVisible("listDataGroupAsset", false);
                    CheckIsVisible("SearchBox", true);
                    CheckIsVisible("RSPMainTab", false);
                    CheckIsVisible("listDataFundRSP", false);
                    CheckIsVisible("btnAddRSP", false);
                    CheckIsVisible("listDataFundRSPSwitch", false);
                });

                // The catalogue loaded for the previous tab is dropped before BindData runs for
                // the new one.
                mfList = new MutualFundInfoList();
                Task.Run(async () => { await BindData(MFFlowType.groupFund_Fund, false); });


            }
            else
            {
                // The Buy group button starts selected, matching the CurrentGroupFolwType and
                // CurrentGroupFolwTypeAdd values set below.
                groupBuy.BackgroundColor = Color.FromRgb(255, 213, 0);
                groupSell.BackgroundColor = Color.FromRgb(238, 238, 238);
                groupSwitch.BackgroundColor = Color.FromRgb(238, 238, 238);

                groupSwitch.TextColor = Color.FromRgb(153, 153, 153);
                groupSell.TextColor = Color.FromRgb(153, 153, 153);
                groupBuy.TextColor = Color.FromRgb(58, 52, 51);


                Device.BeginInvokeOnMainThread(() =>
                {

                    // The RSP view hides the search box and trade lists and shows the plan list
                    // with its add button, which BindData disables until plans load.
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

                // Clearing the cached plans makes BindData's RSP branch fetch them again.
                RSPMutualFundList = null;
                CurrentGroupFolwType = MFFlowType.RSP_Buy;
                CurrentGroupFolwTypeAdd = MFFlowType.RSP_Buy;
                // BindData's RSP branch does not read groupType, so MFFlowType.Buy here only fills
                // the parameter.
                Task.Run(async () => { await BindData(MFFlowType.Buy, false); });





            }
        }
    }

}
