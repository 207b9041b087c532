/*
 * Drives the subscription and redemption tabs of a page listing LTF, RMF, SSF and SSFX fund
 * activity for the account in MFAccount. Subscription statements for a chosen year are fetched
 * through connection, split by fund group, totalled and grouped by fund code into ListDataTab2.
 * The redemption tab loads this year's redeemable funds, filtered by the SSF or LTF button, into
 * ListDataTab1. The year reaches the subscription loader from the picker filled by PeriodYearData
 * or from PeriodDatePage through DestViewModelCallback, and both paths store it in _selectedYear
 * before loading. Years are shown in the Buddhist era when the language is Thai, and visibility
 * changes go through CheckIsVisible, keyed by control name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.PPTService;
using BrasaRex.SAL;
using xBrasaRex.Utiliy;
using BrasaRex.Resources;
using BrasaRex.ViewModels;
using SkiaSharp;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundSSFRMFLTFPage : ContentPage, IViewModelCallback
    {
        /// <summary>
        /// Loads the subscription statements for one year and rebuilds the grouped list and the
        /// per-group totals on the subscription tab. The outer catch only covers queuing the
        /// lambda; the lambda runs later and reports its own errors through the inner catch.
        /// </summary>
        private async void LoadSubscriptionLTFRMFByYear(int year)
        {
            try
            {

                // BeginInvokeOnMainThread only queues this lambda and returns, so the method ends
                // before the waiting sign appears or the request starts.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    try
                    {
                    // When the language is Thai the picker holds Buddhist-era years, so 543 is
                    // subtracted before the request; for example 2567 becomes 2024. Everything
                    // after this line, including the comparison with StartNoSellbyLTFYear, uses
                    // the converted year.
                    year = PrinoMex.Current.Language == "th" ? year - 543 : year;
                    var fundItem = await connection.ListLTFRMFHistorySubscriptByYear1(MFAccount.AccNo, year);
                    // A null result, a null statement list or an empty one all go to the no-data
                    // branch, which hides the list and the footer.
                    if (fundItem != null && fundItem.FundStatement != null && fundItem.FundStatement.Count > 0)
                    {
                        this.CheckIsVisible("LblNoDataTab2", false);
                        this.CheckIsVisible("ListDataTab2", true);

                        List<MutualFundStatementListModel> groups = new List<MutualFundStatementListModel>();
                        // Statements are bucketed by FundGroupCode, trimmed and compared
                        // case-sensitively with the enum name, so a code with other text or casing
                        // lands in no bucket and is not shown.
                        List<MutualFundStatementEntity> listFundLTF = fundItem.FundStatement.Where(x => x.FundGroupCode.Trim() == FundGroupCode.LTF.ToString()).ToList();
                        List<MutualFundStatementEntity> listFundRMF = fundItem.FundStatement.Where(x => x.FundGroupCode.Trim() == FundGroupCode.RMF.ToString()).ToList();
                        List<MutualFundStatementEntity> listFundSSF = fundItem.FundStatement.Where(x => x.FundGroupCode.Trim() == FundGroupCode.SSF.ToString()).ToList();
                        List<MutualFundStatementEntity> listFundSSFX = fundItem.FundStatement.Where(x => x.FundGroupCode.Trim() == FundGroupCode.SSFX.ToString()).ToList();

                        decimal amountLTF = 0m;
                        decimal amountRMF = 0m;
                        decimal amountSSF = 0m;
                        decimal amountSSFX = 0m;

                        decimal summaryAmountLTF = 0m;
                        decimal summaryAmountRMF = 0m;
                        decimal summaryAmountSSF = 0m;
                        decimal summaryAmountSSFX = 0m;

                        // Each loop sums one bucket and skips statements whose Amount is null; for
                        // example amounts 1000, null and 2500.50 give a total of 3500.50.
                        foreach (var item in listFundLTF)
                        {
                            if (item.Amount != null)
                            {
                                amountLTF = Convert.ToDecimal(item.Amount);
                                summaryAmountLTF = summaryAmountLTF + amountLTF;
                            }
                            else
                            {
                                amountLTF = 0m;
                            }
                        }
                        foreach (var item in listFundRMF)
                        {
                            if (item.Amount != null)
                            {
                                amountRMF = Convert.ToDecimal(item.Amount);
                                summaryAmountRMF = summaryAmountRMF + amountRMF;
                            }
                            else
                            {
                                amountRMF = 0m;
                            }
                        }
                        foreach (var item in listFundSSF)
                        {
                            if (item.Amount != null)
                            {
                                amountSSF = Convert.ToDecimal(item.Amount);
                                summaryAmountSSF = summaryAmountSSF + amountSSF;
                            }
                            else
                            {
                                amountSSF = 0m;
                            }
                        }

                        foreach (var item in listFundSSFX)
                        {
                            if (item.Amount != null)
                            {
                                amountSSFX = Convert.ToDecimal(item.Amount);
                                summaryAmountSSFX = summaryAmountSSFX + amountSSFX;
                            }
                            else
                            {
                                amountSSFX = 0m;
                            }
                        }

                        // Years before StartNoSellbyLTFYear show LTF and RMF groups; that year and
                        // later show SSF, SSFX and RMF groups, and LTF statements are not shown.
                        if (year < StartNoSellbyLTFYear)
                        {
                            List<string> master1 = listFundLTF.Select(c => c.FundCode.Trim()).Distinct().ToList();
                            // Each call appends one group per distinct trimmed fund code, so
                            // groups appear in call order: all LTF groups, then all RMF groups.
                            this.AddMutualFundStatementListModel(fundItem, master1, groups);
                            master1.Add(summaryAmountLTF.ToString());
                            // N2 gives two decimals with the current culture's group separator, so
                            // 3500.5 displays as 3,500.50 under an English culture.
                            summaryLTF.Text = string.Format("{0:N2}", summaryAmountLTF);
                            List<string> master2 = listFundRMF.Select(c => c.FundCode.Trim()).Distinct().ToList();
                            this.AddMutualFundStatementListModel(fundItem, master2, groups);
                            summaryRMF.Text = string.Format("{0:N2}", summaryAmountRMF);
                            // All four detail sections are hidden first and only this branch's
                            // sections are turned back on, so sections shown for a previously
                            // loaded year do not stay visible.
                            this.CheckIsVisible("ltf_detail", false);
                            this.CheckIsVisible("ssf_detail", false);
                            this.CheckIsVisible("ssfx_detail", false);
                            this.CheckIsVisible("rmf_detail", false);
                            if (!summaryLTF.Text.IsNullOrEmpty())
                            {
                                this.CheckIsVisible("ltf_detail", true);
                                this.CheckIsVisible("summaryLTF", true);
                            }
                            if (!summaryRMF.Text.IsNullOrEmpty())
                            {
                                this.CheckIsVisible("rmf_detail", true);
                                this.CheckIsVisible("summaryRMF", true);
                            }
                        }
                        else
                        {
                            // The call order sets the group order on screen: SSF groups, then
                            // SSFX, then RMF.
                            List<string> master3 = listFundSSF.Select(c => c.FundCode.Trim()).Distinct().ToList();
                            this.AddMutualFundStatementListModel(fundItem, master3, groups);
                            master3.Add(summaryAmountSSF.ToString());
                            summarySSF.Text = string.Format("{0:N2}", summaryAmountSSF);
                            List<string> master5 = listFundSSFX.Select(c => c.FundCode.Trim()).Distinct().ToList();
                            this.AddMutualFundStatementListModel(fundItem, master5, groups);
                            summarySSFX.Text = string.Format("{0:N2}", summaryAmountSSFX);
                            List<string> master2 = listFundRMF.Select(c => c.FundCode.Trim()).Distinct().ToList();
                            this.AddMutualFundStatementListModel(fundItem, master2, groups);
                            summaryRMF.Text = string.Format("{0:N2}", summaryAmountRMF);

                            this.CheckIsVisible("ltf_detail", false);
                            this.CheckIsVisible("ssf_detail", false);
                            this.CheckIsVisible("ssfx_detail", false);
                            this.CheckIsVisible("rmf_detail", false);
                            if (!summarySSF.Text.IsNullOrEmpty())
                            {
                                this.CheckIsVisible("ssf_detail", true);
                                this.CheckIsVisible("summarySSF", true);
                            }
                            if (!summarySSFX.Text.IsNullOrEmpty())
                            {
                                this.CheckIsVisible("ssfx_detail", true);
                                this.CheckIsVisible("summarySSFX", true);
                            }
                            if (!summaryRMF.Text.IsNullOrEmpty())
                            {
                                this.CheckIsVisible("rmf_detail", true);
                                this.CheckIsVisible("summaryRMF", true);
                            }
                        }
                        // Binding a new list replaces any groups from the year loaded before.
                        ListDataTab2.ItemsSource = groups;
                        this.CheckIsVisible("footerSub", true);
                    }
                    else
                    {
                        this.CheckIsVisible("LblNoDataTab2", true);
                        this.CheckIsVisible("ListDataTab2", false);
                        this.CheckIsVisible("footerSub", false);
                    }
                    }
                    catch (Exception ex)
                    {
                        // Errors from the request or from building the groups are reported through
                        // ErrorUtils rather than rethrown.
                        await Services.ErrorUtils.ShowErrorDialog(this, ex);
                    }
                    // The waiting sign is removed once the load ends, whether or not it succeeded.
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception ex)
            { };
        }

        /// <summary>
        /// Appends one group model per code in fundCodes, in that order, each holding the
        /// statements with that trimmed fund code. Before grouping it stamps numbered element IDs
        /// on every statement in fundList, not just the grouped ones; numbering restarts on each
        /// call, so the repeated calls of one load write the same IDs again. The grouping loop
        /// reads fundList.FundStatement directly, so callers pass a list whose statements are
        /// non-null, as the load method checks first.
        /// </summary>
        private void AddMutualFundStatementListModel(MutualFundStatementList fundList, List<string> fundCodes, List<MutualFundStatementListModel> listModels)
        {
            int index = 0;
            if (fundList != null && fundList.FundStatement != null)
            {
                foreach (var item in fundList.FundStatement)
                {
                    // Numbering is 1-based: the first statement gets lbl_fundcode1_mutualfund and
                    // the matching date, price and amount IDs.
                    fundList.FundStatement[index].IDGroupHeader = string.Format("lbl_fundcode{0}_mutualfund", (index + 1));
                    fundList.FundStatement[index].IDStatementDateFormat = string.Format("lbl_subscriptiondate{0}_mutualfund", (index + 1));
                    fundList.FundStatement[index].IDUnitPriceFormat = string.Format("lbl_unitprice{0}_mutualfund", (index + 1));
                    fundList.FundStatement[index].IDAmountFormat = string.Format("lbl_amount{0}_mutualfund", (index + 1));
                    index = index + 1;
                }
            }
            foreach (var item in fundCodes)
            {
                // Within a group the newest StatementDate comes first; a null date counts as the
                // default DateTime and so sorts last. Ties are broken by AllotSeq in descending
                // order, with the empty string passed as its fallback.
                var _fundList = fundList.FundStatement
               .Where(x => x.FundCode.Trim() == item).OrderBy(x => x.FundCode)
               .ThenByDescending(x => x.StatementDate.GetValueOrDefault())
               .ThenByDescending(x => ExtentionStaticClass.GetValueOrDefault(x.AllotSeq, ""))
               .ToList();
                // The group is labelled with the trimmed fund code it was built from.
                MutualFundStatementListModel model = new MutualFundStatementListModel { GroupHeader = item };
                foreach (var arg in _fundList)
                {
                    model.Add(arg);
                }
                listModels.Add(model);
            }
        }

        /// <summary>
        /// Loads this year's redeemable funds and binds those matching type, the SSF or LTF enum
        /// name, to the redemption list. When firstSet is true the waiting sign is neither shown
        /// nor removed here. The button for type is highlighted before the result is checked, so
        /// the highlight moves even when nothing is found.
        /// </summary>
        private async void LoadRedeptionLTFRMF(string type, bool firstSet = false)
        {
            try
            {
                // Queued like the subscription loader, so this method returns before the request
                // is made.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!firstSet)
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                    }
                    try
                    {
                    MutualFundCutomerList fundListShow = new MutualFundCutomerList();
                    // The request takes only the account number; type is applied to the result on
                    // the client below.
                    var fundItem = await connection.ListLTFRedemptionInThisYear2(MFAccount.AccNo);
                    // A type other than SSF or LTF leaves both button colours unchanged.
                    if (type == FundGroupCode.SSF.ToString())
                    {
                        setssf.BackgroundColor = yellow;
                        setltf.BackgroundColor = Color.LightGray;
                    }
                    else if (type == FundGroupCode.LTF.ToString())
                    {
                        setltf.BackgroundColor = yellow;
                        setssf.BackgroundColor = Color.LightGray;
                    }

                    // A null result, a null Fund list or an empty one shows the no-data label.
                    if (fundItem != null && fundItem.Fund != null && fundItem.Fund.Count > 0)
                    {
                        int index = 0;

                        this.CheckIsVisible("LblNoDataTab1", false);
                        this.CheckIsVisible("ListDataTab1", true);

                        // SSF and SSFX funds are both listed under the SSF button and LTF funds
                        // under the LTF button; funds of any other group, such as RMF, are never
                        // added. index counts the funds added so far.
                        foreach (var item in fundItem.Fund)
                        {
                            if (item.FundGroupCode.Trim() == FundGroupCode.SSF.ToString() || item.FundGroupCode.Trim() == FundGroupCode.SSFX.ToString())
                            {
                                if (type == FundGroupCode.SSF.ToString())
                                {
                                    fundListShow.Fund.Add(item);
                                    index++;
                                }
                            }
                            else if (item.FundGroupCode.Trim() == FundGroupCode.LTF.ToString())
                            {
                                if (type == FundGroupCode.LTF.ToString())
                                {
                                    fundListShow.Fund.Add(item);
                                    index++;
                                }
                            }
                            // These IDs are set on every fund, added or not, using the current
                            // count, so a skipped fund shares the number of the last added one.
                            // Example with type LTF and funds SSF, LTF, LTF: the SSF fund gets 0
                            // and the two LTF funds get 1 and 2.
                            item.IDFundCode = string.Format("lbl_fundcode{0}_mutualfund", index);
                            item.IDBalanceRedeem = string.Format("lbl_amount{0}_mutualfund", index);
                            item.IDBRedeem = string.Format("btn_redeem{0}_mutualfund", index);
                        }
                        if (index == 0) //ไม่เข้าเงือนไข แสดงไม่พบข้อมูล
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.CheckIsVisible("LblNoDataTab1", true);
                                this.CheckIsVisible("ListDataTab1", false);
                            });
                        }
                        else
                        {
                            // TrueForAll stops at the first false, so the lambda returns true to
                            // make it visit every fund. Each non-empty BalanceRedeem is parsed
                            // with the current culture and rewritten in display form; text that
                            // does not parse throws and ends in the error dialog.
                            fundListShow.Fund.TrueForAll(item =>
                            {
                                if (!item.BalanceRedeem.IsNullOrEmpty())
                                {
                                    item.BalanceRedeem = ExtentionStaticClass.ToDisplayUnit(decimal.Parse(item.BalanceRedeem));
                                }
                                return true;
                            });
                            // The filtered funds are kept in RedeemContents and bound sorted by
                            // FundCode.
                            this.RedeemContents = fundListShow.Fund.Clone();
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.CheckIsVisible("LblNoDataTab1", false);
                                this.CheckIsVisible("ListDataTab1", true);
                                ListDataTab1.ItemsSource = RedeemContents.OrderBy(x => x.FundCode).ToList();
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.CheckIsVisible("LblNoDataTab1", true);
                            this.CheckIsVisible("ListDataTab1", false);
                        });
                    }
                    }
                    catch (Exception ex)
                    {
                        await Services.ErrorUtils.ShowErrorDialog(this, ex);
                    }
                    // Uses the same condition as the show call, so the sign is removed only by a
                    // call that showed it.
                    if (!firstSet)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            }
            catch (Exception ex)
            { };
        }

        /// <summary>
        /// Receives the year chosen on PeriodDatePage, which SelectPeriodYear_Tapped opens with
        /// this page as the callback. The modal is closed first without being awaited, and a null
        /// value leaves the page as it is.
        /// </summary>
        public void DestViewModelCallback(object data)
        {
            Navigation.PopModalAsync();
            if (data != null)
            {
                // The update is queued on the main thread from a background task, so it runs after
                // this callback has returned.
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var tempValue = Convert.ToInt32(data);
                        // A value equal to the current calendar year is shown as the this-year
                        // resource text, any other as its number. The heading changes only while
                        // the subscription tab is visible and the redemption tab hidden, but the
                        // year is stored and the list reloaded in both cases.
                        var yrs = tempValue == DateTime.Now.Year ? MutualFundResources.LTF_RMF_this_year : tempValue.ToString();
                        if (!TabGroupRedeem.IsVisible && TabGroupSubscribe.IsVisible)
                        {
                            subscribeCurrentDate.Text = yrs;
                        }
                        _selectedYear = tempValue;
                        LoadSubscriptionLTFRMFByYear(tempValue);
                    });
                }).ConfigureAwait(false);
            }
        }
        protected void YearRedeem_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        private void YearSubscribe_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the period picker modal seeded with _selectedYear; the chosen year comes back
        /// through DestViewModelCallback.
        /// </summary>
        private void SelectPeriodYear_Tapped(object sender, EventArgs e)
        {
            var period = new PeriodDateViewModel(this._selectedYear)
            {
                Callback = this
            };
            Navigation.PushModalAsync(new PeriodDatePage()
            {
                BindingContext = period
            });
        }

        private void SellFund_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows the redemption underline and content and hides the subscription ones; the active
        /// tab label gets the dark colour and bold font, the other grey and the regular font.
        /// </summary>
        private void TabRedeem_Click(object sender, EventArgs eventArgs)
        {
            this.CheckIsVisible("lineTabSubscript", false);
            this.CheckIsVisible("lineTabRedeem", true);
            this.CheckIsVisible("TabGroupRedeem", true);
            this.CheckIsVisible("TabGroupSubscribe", false);
            TabRedeem.TextColor = Color.FromRgb(58, 52, 51);
            TabSubscribe.TextColor = Color.FromRgb(153, 153, 153);
            TabSubscribe.TextColor = Color.FromRgb(153, 153, 153);
            TabRedeem.FontFamily = FontTap(true);
            TabSubscribe.FontFamily = FontTap(false);
        }

        /// <summary>
        /// Mirrors TabRedeem_Click for the subscription tab.
        /// </summary>
        private void TabSubscribe_Click(object sender, EventArgs eventArgs)
        {
            this.CheckIsVisible("lineTabSubscript", true);
            this.CheckIsVisible("lineTabRedeem", false);
            this.CheckIsVisible("TabGroupRedeem", false);
            this.CheckIsVisible("TabGroupSubscribe", true);
            TabRedeem.TextColor = Color.FromRgb(153, 153, 153);
            TabSubscribe.TextColor = Color.FromRgb(58, 52, 51);
            TabRedeem.FontFamily = FontTap(false);
            TabSubscribe.FontFamily = FontTap(true);
        }

        /// <summary>
        /// On iOS a custom font is named by its family name; on other platforms Xamarin.Forms takes
        /// the font file path, then '#' and the family name.
        /// </summary>
        private string FontTap(bool bold)
        {
            string _Font;
            if (Device.RuntimePlatform.Equals(Device.iOS))
            {
                _Font = bold ? "DalviroCondensedBold" : "DalviroCondensed";
            }
            else
            {
                _Font = bold ? "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold" : "Fonts/DalviroCondensed.ttf#DalviroCondensed";
            }
            return _Font;
        }

        /// <summary>
        /// Greys the LTF button and reloads; LoadRedeptionLTFRMF then turns the SSF button yellow.
        /// </summary>
        private void setssf_Clicked(object sender, EventArgs e)
        {
            setltf.BackgroundColor = Color.LightGray;
            LoadRedeptionLTFRMF(FundGroupCode.SSF.ToString());
        }

        /// <summary>
        /// Greys the SSF button and reloads; LoadRedeptionLTFRMF then turns the LTF button yellow.
        /// </summary>
        private void setltf_Clicked(object sender, EventArgs e)
        {
            setssf.BackgroundColor = Color.LightGray;
            LoadRedeptionLTFRMF(FundGroupCode.LTF.ToString());
        }

        /// <summary>
        /// Index 0 is the current year, as PeriodYearData fills the picker from the current year
        /// downwards, so it shows the this-year text instead of a number. The selected item is then
        /// converted to an int, stored and loaded; under Thai it is a Buddhist-era year that the
        /// loader converts. A conversion error, such as non-numeric text, is dropped by the empty
        /// catch and nothing is loaded.
        /// </summary>
        private void SelectPeriodYear_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                if (e.SelectedIndex > 0 && e.SelectedItem != null)
                {
                    subscribeCurrentDate.Text = e.SelectedItem.ToString();
                }
                else if (e.SelectedIndex == 0)
                {
                    subscribeCurrentDate.Text = MutualFundResources.LTF_RMF_this_year;
                }
                _selectedYear = Convert.ToInt32(e.SelectedItem);
                LoadSubscriptionLTFRMFByYear(_selectedYear);
            }
            catch (Exception ex)
            { };
        }


        /// <summary>
        /// Fills the year picker from the MAX_LTF_YEAR value of the MF config: the current year, in
        /// the Buddhist era under Thai, down to that many years back, inclusive. For example Thai
        /// in 2024 with MAX_LTF_YEAR 10 gives 2567 down to 2557, eleven entries. A missing or
        /// non-numeric config value makes int.Parse throw; the empty catch drops it, and Years and
        /// the picker keep what they had.
        /// </summary>
        private async void PeriodYearData()
        {
            try
            {
                bool theCulture = (PrinoMex.Current.Language == "th");
                var conPeriod = await connection.ListConfigByConfigName("MF");
                var tempYear = conPeriod.Configs.Where(x => x.ConfigName == "MAX_LTF_YEAR").Select(x => x.ConfigValue).FirstOrDefault();

                int yearSet = theCulture ? DateTime.Now.Year + 543 : DateTime.Now.Year;
                int lastYr = yearSet - int.Parse(tempYear);
                Years = new List<string>();
                for (int i = yearSet; i >= lastYr; i--)
                {
                    Years.Add(string.Format("{0}", i));
                }

                SelectPeriodYear.ItemsSource = Years;
                // The picker's inner control and its display label both get yellow text once the
                // items are bound.
                SelectPeriodYear.ctrPicker.TextColor = Color.Yellow;
                SelectPeriodYear.lblDisplayData.TextColor = Color.Yellow;
                //for Checking automation id
                SelectPeriodYear.PickerAutomationId = "ddl_period_mutualfund";
                SelectPeriodYear.AutomationId = "btn_doneperiod_mutualfund";
            }
            catch (Exception ex)
            { };
        }

        /// <summary>
        /// Sets IsVisible on the control whose field name is given as nameAction. Each case writes
        /// the property only when it differs from the requested value, so a repeated call changes
        /// nothing. A name with no case is ignored, and any exception is dropped by the empty
        /// catch.
        /// </summary>
        private void CheckIsVisible(string nameAction, bool isStatus)
        {
            try
            {
                switch (nameAction)
                {
                    case "lineTabSubscript":
                        if (lineTabSubscript.IsVisible == isStatus)
                        {
                            break;
                        }
                        lineTabSubscript.IsVisible = isStatus;
                        break;
                    case "TabGroupSubscribe":
                        if (TabGroupSubscribe.IsVisible == isStatus)
                        {
                            break;
                        }
                        TabGroupSubscribe.IsVisible = isStatus;
                        break;
                    case "lineTabRedeem":
                        if (lineTabRedeem.IsVisible == isStatus)
                        {
                            break;
                        }
                        lineTabRedeem.IsVisible = isStatus;
                        break;
                    case "TabGroupRedeem":
                        if (TabGroupRedeem.IsVisible == isStatus)
                        {
                            break;
                        }
                        TabGroupRedeem.IsVisible = isStatus;
                        break;
                    case "ListDataTab1":
                        if (ListDataTab1.IsVisible == isStatus)
                        {
                            break;
                        }
                        ListDataTab1.IsVisible = isStatus;
                        break;
                    case "LblNoDataTab1":
                        if (LblNoDataTab1.IsVisible == isStatus)
                        {
                            break;
                        }
                        LblNoDataTab1.IsVisible = isStatus;
                        break;
                    case "ListDataTab2":
                        if (ListDataTab2.IsVisible == isStatus)
                        {
                            break;
                        }
                        ListDataTab2.IsVisible = isStatus;
                        break;
                    case "LblNoDataTab2":
                        if (LblNoDataTab2.IsVisible == isStatus)
                        {
                            break;
                        }
                        LblNoDataTab2.IsVisible = isStatus;
                        break;
                    case "ssf_detail":
                        if (ssf_detail.IsVisible == isStatus)
                        {
                            break;
                        }
                        ssf_detail.IsVisible = isStatus;
                        break;
                    case "ssfx_detail":
                        if (ssfx_detail.IsVisible == isStatus)
                        {
                            break;
                        }
                        ssfx_detail.IsVisible = isStatus;
                        break;
                    case "ltf_detail":
                        if (ltf_detail.IsVisible == isStatus)
                        {
                            break;
                        }
                        ltf_detail.IsVisible = isStatus;
                        break;
                    case "rmf_detail":
                        if (rmf_detail.IsVisible == isStatus)
                        {
                            break;
                        }
                        rmf_detail.IsVisible = isStatus;
                        break;
                    case "summaryRMF":
                        if (summaryRMF.IsVisible == isStatus)
                        {
                            break;
                        }
                        summaryRMF.IsVisible = isStatus;
                        break;
                    case "summarySSF":
                        if (summarySSF.IsVisible == isStatus)
                        {
                            break;
                        }
                        summarySSF.IsVisible = isStatus;
                        break;
                    case "summarySSFX":
                        if (summarySSFX.IsVisible == isStatus)
                        {
                            break;
                        }
                        summarySSFX.IsVisible = isStatus;
                        break;
                    case "summaryLTF":
                        if (summaryLTF.IsVisible == isStatus)
                        {
                            break;
                        }
                        summaryLTF.IsVisible = isStatus;
                        break;
                    case "footerSub":
                        if (footerSub.IsVisible != isStatus)
                        {
                            this.footerSub.IsVisible = isStatus;
                        }
                        break;
                }
            }
            catch (Exception ex)
            { };
        }
    }
}
