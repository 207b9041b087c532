/*
 * Builds the fund lists shown on the mutual fund transaction page, sets automation IDs on unit
 * holder accounts, and fills the RSP edit form. Data_GroupByFund attaches each fund group's funds
 * from mutualFundAccountList and copies every fund into infoEntities, which vm.mfList.FundInfo
 * points to. It then takes vm.SearchFund's result and hands it on the main thread to GroupByFund,
 * GroupByAssetMngCooporation or GroupByFundType, chosen by groupType. SetUpForEditRSP loads
 * rspAction.Record into the controls through SetDataToUpdateRecord and SetRBDayBy, and only after
 * that locks the schedule fields.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Linq;
using BrasaRex.DTO;
using System.Data;
using BrasaRex.API;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using Device = Xamarin.Forms.Device;
using Label = Xamarin.Forms.Label;
using ListView = Xamarin.Forms.ListView;
using Frame = Xamarin.Forms.Frame;
using Color = Xamarin.Forms.Color;
using Button = Xamarin.Forms.Button;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Resources.Util;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Views.MutualFund.AllFundInformation;
using BrasaRex.Views.MutualFund.Compare;
using BrasaRex.Views.MutualFund.DividendAvailablePayment;
using BrasaRex.Views.MutualFund.Document.Forms;
using BrasaRex.Views.MutualFund.Documents.Forms.Sale;
using BrasaRex.Views.MutualFund.MFPremiumDividend;
using BrasaRex.Views.MutualFund.NoCertificateTransaction;
using BrasaRex.Views.MutualFund.PaymentMethod;
using BrasaRex.Views.MutualFund.PortfolioReport;
using BrasaRex.Views.MutualFund.RequestEmail;
using BrasaRex.Views.MutualFund.ReritementPrirolia2562;
using BrasaRex.Views.MutualFund.SwitchingInternet;
using BrasaRex.Views.MutualFund.TransactionHistory;
using BrasaRex.Views.MutualFund.TransactionHistory.RSP;
using BrasaRex.Views.MutualFund.UnitholderInfo;
using BrasaRex.Views.MutualFund.UnitHolder;
using BrasaRex.Views.MutualFund.RSP;
using Rg.Plugins.Popup.Pages;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {

        #region GroupByFolw
        /// <summary>
        /// Runs per fund group. A group gets a new custList only when the account fund list is
        /// present and non-empty, so with no account funds the groups are left untouched and only
        /// the search and display steps run.
        /// </summary>
        private void Data_GroupByFund()
        {
            this.vm.CheckIsVisible("LblNoDataTabBuy", false);
            foreach (var item in mutualFundGroupList)
            {
                if (item != null && mutualFundAccountList != null && mutualFundAccountList.Fund != null && mutualFundAccountList.Fund != null && mutualFundAccountList.Fund.Count > 0)
                {
                    item.custList = new MutualFundCutomerList();
                    item.custList.Fund = new List<MutualFundCutomerEntity>();
                    if (item.FundGroupCode != null)
                    {
                        // RMF groups are matched after trimming and ignoring case. They are sorted
                        // by RiskLevel from highest to lowest, then by FundCode.
                        if (item.FundGroupCode.Trim().Equals(FundGroupCode.RMF.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            var rmf = mutualFundAccountList.Fund.Where(x => x.FundGroupCode.Trim().Equals(FundGroupCode.RMF.ToString(), StringComparison.OrdinalIgnoreCase))
                                   .OrderByDescending(x => x.RiskLevel)
                                    .ThenBy(x => x.FundCode)
                                    .ToList();
                            item.custList.Fund = rmf;
                        }
                        else
                        {
                            // Any other group uses an exact, case-sensitive match on the untrimmed
                            // group code and is ordered by FundCode only.
                            var cust = mutualFundAccountList.Fund
                                                       .Where(x => x.FundGroupCode.Equals(item.FundGroupCode)).OrderBy(x => x.FundCode)
                                                       .ToList();
                            item.custList.Fund = cust;
                        }
                    }
                    var grpName = PrinoMex.Current.Language.ToUpper() == "EN" ? item.FundGroupNameEN.GetValueOrDefault(item.FundGroupNameEN.GetValueOrDefault()) : item.FundGroupNameTH.GetValueOrDefault(item.FundGroupNameTH.GetValueOrDefault());
                    if (item.custList != null && item.custList.Fund != null && item.custList.Fund.Count > 0)
                    {

                        foreach (var r in item.custList.Fund)
                        {
                            if (r != null)
                            {
                                // Each fund becomes a MutualFundInfoEntity carrying its asset
                                // company image. It is appended to infoEntities, which this method
                                // does not clear first.
                                var info = new MutualFundInfoEntity();
                                info.FundCode = r.FundCode.Trim();
                                info.FundNameTH = r.FundNameTH.Trim();
                                info.FundNameEN = r.FundNameEN.Trim();
                                info.FundCode = r.FundCode;
                                info.FundNameTH = r.FundNameTH;
                                info.FundNameEN = r.FundNameEN;
                                info.FundGroupCode = r.FundGroupCode;
                                info.FundGroupNameEN = r.FundGroupNameEN;
                                info.FundGroupNameTH = r.FundGroupNameTH;
                                info.PortfolioVal = r.PortfolioVal; ;
                                info.UnitBAL = r.UnitBAL;
                                info.AssetCompany = r.AssetCompany;
                                info.accEntity = r.accEntity;
                                info.UriImageSource = MutualFundUtils.GetAssetCompImage(r.AssetCompany);
                                infoEntities.Add(info);
                                // The same list reference is assigned on every pass, so
                                // vm.mfList.FundInfo and infoEntities always name one list.
                                vm.mfList.FundInfo = infoEntities;
                            }
                        }
                    }
                }
            }
            // The view model checks the collected fund info before SearchFund builds the list that
            // is displayed.
            vm.checkMFInfo();
            var result = vm.SearchFund();

            // A groupType that matches none of the three cases leaves the displayed lists as they
            // were.
            switch (groupType)
            {
                case MFFlowType.groupFund_Fund:
                    // The display methods change view model collections, so they are queued on the
                    // UI thread rather than run on the caller's thread.
                    Device.BeginInvokeOnMainThread(() => GroupByFund(result));
                    break;
                case MFFlowType.groupFund_AssetMng:
                    Device.BeginInvokeOnMainThread(() => GroupByAssetMngCooporation(result));
                    break;
                case MFFlowType.groupFund_FundType:
                    Device.BeginInvokeOnMainThread(() => GroupByFundType(result));
                    break;
            }
        }

        /// <summary>
        /// Flat view. The list is emptied and the image cache cleared, then each fund's image is
        /// looked up again before the fund is re-added, so no stale image source is kept.
        /// </summary>
        private void GroupByFund(MutualFundInfoList result)
        {
            this.vm.CheckIsVisible("listDataFund", true);

            this.vm.mutualfundList.Clear();
            MutualFundUtils.ClearCache();
            this.vm.CurrentGroupFolwType = MFFlowType.groupFund_Fund;
            foreach (var r in result.FundInfo)
            {
                r.UriImageSource = MutualFundUtils.GetAssetCompImage(r.AssetCompany);
                this.vm.mutualfundList.Add(r);
            }

        }

        /// <summary>
        /// CurrentGroupFolwType is set before the await, so CheckExpand at the end applies the
        /// asset-company mode to the newly filled header groups.
        /// </summary>
        private async void GroupByAssetMngCooporation(MutualFundInfoList result)
        {
            this.vm.CheckIsVisible("listDataGroupAsset", true);

            this.vm.group.Clear();
            MutualFundUtils.ClearCache();
            this.vm.CurrentGroupFolwType = MFFlowType.groupFund_AssetMng;
            var list = await MutualFundUtils.GetFundInfoGroupByAssetCompanyWithHeader(result.FundInfo);
            foreach (var r in list)
            {
                this.vm.group.Add(r);
            }

            this.vm.CheckExpand(this.vm.CurrentGroupFolwType);
        }

        /// <summary>
        /// Same steps as the asset-company view and the same "listDataGroupAsset" list, but the
        /// groups come from fund type.
        /// </summary>
        private async void GroupByFundType(MutualFundInfoList result)
        {
            this.vm.CheckIsVisible("listDataGroupAsset", true);

            this.vm.group.Clear();
            MutualFundUtils.ClearCache();
            this.vm.CurrentGroupFolwType = MFFlowType.groupFund_FundType;
            var list = await MutualFundUtils.GetFundInfoGroupFundTypeWithHeader(result.FundInfo);
            foreach (var r in list)
                this.vm.group.Add(r);
            this.vm.CheckExpand(this.vm.CurrentGroupFolwType);
        }
        #endregion
        /// <summary>
        /// Automation naming control
        /// </summary>
        private void SetupAutomationID()
        {
            // Numbering starts at 1 in account order. The third account, for example, gets
            // "lbl_unitholder3_mutualfund" for its label and "ddl_unitholder3_mutualfund" for its
            // drop-down.
            UnitHolderList ua = PrinoMex.Current.UnitHolderDetail;
            // set unitHolder control ID
            if (ua != null && ua.Account.Count >= 0)
            {
                int i = 0;
                foreach (var r in ua.Account)
                {
                    i++;
                    string automationID = "lbl_unitholder" + i.ToString() + "_mutualfund";
                    r.AutomationIdSetLabelUnitHolder = automationID;

                    string automationID1 = "ddl_unitholder" + i.ToString() + "_mutualfund";
                    r.AutomationIdSetDropDownUnitHolder = automationID1;
                }
            }
        }

        async Task SetUnitHolderList()
        {

            try
            {
                // An error result and a list of one account or fewer both call
                // CheckHasAccount(true). The account list is stored in allUnitHolderList only on
                // the non-error path.
                if (_unitholderList.IsError())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        vm.CheckHasAccount(true);
                    });
                }
                else
                {

                    allUnitHolderList = _unitholderList;

                    if (_unitholderList.Account.Count <= 1)
                    {

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            vm.CheckHasAccount(true);
                        });
                    }
                    else
                    {
                        // The IDs follow the same 1-based scheme as SetupAutomationID, applied to
                        // the freshly loaded list.
                        int i = 0;
                        foreach (var r in _unitholderList.Account)
                        {
                            i++;
                            string automationID = "lbl_unitholder" + i.ToString() + "_mutualfund";
                            r.AutomationIdSetLabelUnitHolder = automationID;

                            string automationID1 = "ddl_unitholder" + i.ToString() + "_mutualfund";
                            r.AutomationIdSetDropDownUnitHolder = automationID1;
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The confirm-order control is shown only when at least one account
                            // has HaveSales equal to "1".
                            vm.confirmOrderAcc.IsVisible = _unitholderList.Account.Exists(x => x.HaveSales == "1");
                            vm.CheckHasAccount(false);
                        });

                    }

                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Steps month by month from start to end, inclusive, and adds one entity per month whose
        /// both name fields hold the short date text of the current culture. If start equals end,
        /// the list has one entry. Each step adds a month to the previous result, so a start on the
        /// 31st moves to the 28th (or 29th) in February and stays on that day afterwards.
        /// </summary>
        public static List<MutualFundCutomerEntity> GetSequence(DateTime start, DateTime end)
        {
            if (start > end)
            {
                // Throws only when start is later than end.
                throw new ArgumentException("Start date should be before or equal to the end date", nameof(start));
            }

            var dt = new MutualFundCutomerList();
            dt.Fund = new List<MutualFundCutomerEntity>();

            for (var i = start; i <= end; i = i.AddMonths(1))
            {
                dt.Fund.Add(new MutualFundCutomerEntity()
                {
                    FundNameTH = i.ToShortDateString(),
                    FundNameEN = i.ToShortDateString()
                });
            }


            return dt.Fund;
        }

        /// <summary>
        /// Set day to select by dayOfMonth or dayOfWeek
        /// </summary>
        /// <param name="record">RSPMutualFundEntity</param>
        void SetRBDayBy(RSPMutualFundEntity record)
        {
            // Only the exact text "weekly", in any case, picks day-of-week. Every other frequency
            // shows the day-of-month radio and label, so exactly one pair is visible.
            bool isWeekly = record.FrequencyCode.ToLower() == "weekly";
            this.rbDayOfWeek.IsVisible = isWeekly;
            this.lbDayOfWeek.IsVisible = this.rbDayOfWeek.IsVisible;
            this.rbDayOfMonth.IsVisible = !isWeekly;
            this.lbDayOfMonth.IsVisible = this.rbDayOfMonth.IsVisible;

            if (this.rbDayOfWeek.IsVisible)
            {
                // The day name is compared without case. If nothing matches, FirstOrDefault
                // returns null and the picker has no selection.
                this.pickerDayOfWeek.SelectedItem = this.dayLOV.FirstOrDefault(lov => lov.ListOfValueName.ToLowerInvariant() == record.DayOfWeek.ToLowerInvariant());
                this.rbDayOfWeek.IsChecked = true;
            }
            if (this.rbDayOfMonth.IsVisible)
            {
                // DayOfMonth must be integer text, because int.Parse throws on anything else. It
                // is matched against each entry's Order.
                this.pickerDayOfMonth.SelectedItem = this.datesLOV.FirstOrDefault(r => r.Order == int.Parse(record.DayOfMonth));
                this.rbDayOfMonth.IsChecked = true;
            }
        }
        /// <summary>
        /// Set Data For update
        /// </summary>
        /// <param name="record"></param>
        void SetDataToUpdateRecord(RSPMutualFundEntity record)
        {
            // The strategy is matched by comparing each entry's Order, as text, with
            // record.Strategy.
            this.managementStrategyPicker.SelectedItem = managementStrategyLov.FirstOrDefault(lov => lov.Order.ToString() == record.Strategy);

            SetRBDayBy(record);
            // Start and end dates must be in yyyyMMdd form, because ParseExact throws otherwise.
            // Passing null as the provider uses the current culture.
            this.startdate.Date = DateTime.ParseExact(record.StartDate, "yyyyMMdd", null);
            this.enddate.Date = DateTime.ParseExact(record.EndDate, "yyyyMMdd", null);
            // PeriodNo is parsed as an integer and matched against Order, the same way as the day
            // of month.
            this.datepickerByMonth.SelectedItem = datepickerLov.FirstOrDefault(lov => lov.Order == int.Parse(record.PeriodNo));
            this.pickerPaymentMethod.SelectedItem = paymentMethodLov.FirstOrDefault(lov => lov.ListOfValueName.ToLowerInvariant() == record.PaymentMethod.ToLowerInvariant());
            // The email service is on when the flag is "y" in any case. The address is filled only
            // if the switch is toggled after SetUIEmailAccountInfo has run.
            SetUIEmailAccountInfo(record.EmailServiceFlag.ToLowerInvariant() == "y");
            if (this.emailSwitchButton.IsToggled)
            {
                this.emailListEntry.Text = record.CRMEmailAddress;
            }
        }

        /// <summary>
        /// Set up rspAction add or edit
        /// </summary>
        public void SetUpForEditRSP()
        {
            // The record is loaded before the controls are disabled. Dates, frequency, period, day
            // pickers and strategy are then locked, while payment method and email stay editable.
            this.SetDataToUpdateRecord(rspAction.Record);
            this.SetExpandedFields(true);
            this.startdate.IsEnabled = false;
            this.enddate.IsEnabled = false;
            this.frequencyType.IsEnabled = false;
            this.datepickerByMonth.IsEnabled = false;
            this.pickerDayOfWeek.IsEnabled = false;
            this.pickerDayOfMonth.IsEnabled = false;
            this.managementStrategyPicker.IsEnabled = false;
        }
    }
}
