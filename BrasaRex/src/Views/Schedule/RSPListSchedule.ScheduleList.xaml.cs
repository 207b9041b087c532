/*
 * Loads the active scheduled mutual fund plans for one customer and account, turns each returned
 * record into a display row, and shows them under three tabs: subscription, redemption and
 * switching. LoadScheduleList queues LoadActivePlans on the main thread. LoadActivePlans fills the
 * three class-level row lists and binds the list for whichever tab flag is already set; a failed
 * call shows an alert and leaves the page. The three Show…List methods only change the tab flags,
 * opacities and bound list, reusing the lists LoadActivePlans built. A tab picked before the load
 * finishes shows the empty state.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RSPMutualFund;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Schedule
{
    public partial class RSPListSchedule : ContentPage
    {
        /// <summary>
        /// Because this method is async void, the caller cannot await it. An exception thrown after
        /// the first await, such as from int.Parse or decimal.Parse on a malformed record, is not
        /// seen by LoadScheduleList.
        /// </summary>
        async void LoadActivePlans()
        {
            // The waiting sign shown here is removed only at the end, after every result branch,
            // including those that pop the page.
            FullWaitingSign.ShowWaitingSign(this);
            RSPMutualFundList listRSP = new RSPMutualFundList();
            listRSP.RSPMutualFund = new List<RSPMutualFundEntity>();
            // The customer comes from the current session profile and the account from the Account
            // field, so both must be set before this page loads.
            listRSP = await connection.ListActiveRSPMutualFundTransaction(PrinoMex.Current.CustomerProfile.CIFID, Account.AccNo);
            // Init is awaited before the loop because the loop reads
            // RSPMasterModel.Current.ListOfWeek and ListOfMonth to turn day codes into display
            // names.
            await RSPMasterModel.Current.Init();
            // Clearing the bound list first means a reload with an empty tab list or an error
            // leaves no rows from an earlier load on screen.
            ShowList.ItemsSource = null;

            // A null response fails both error-code tests and falls through to the generic error
            // branch below.
            if (listRSP?.ErrorCode == "0000")
            {
                // The call succeeded but returned no plans, so the else branch at the end shows
                // the empty state for every tab.
                if (listRSP !=null && listRSP.RSPMutualFund?.Count>0) {

                    if(listRSP.RSPMutualFund != null)
                    {
                        // New lists replace the old ones on each load, so records are never added
                        // twice. The tab methods read these lists later without calling the
                        // service again.
                        SubcriptionList = new List<ScheduleRowItem>();
                        RedemptionList = new List<ScheduleRowItem>();
                        SwitchingList = new List<ScheduleRowItem>();
                        foreach (var record in listRSP.RSPMutualFund)
                        {
                            // For weekly plans, the stored day is matched case-insensitively
                            // against ListOfValueName and replaced with that entry's ValueName. An
                            // unmatched day is kept unchanged. The record is changed in place, so
                            // Entity on the row carries the display value.
                            if (record.ScheduleType == "W")
                            {
                                var LOVWeek = RSPMasterModel.Current.ListOfWeek.ListOfValues
                                    .FirstOrDefault(lov => lov.ListOfValueName.ToLowerInvariant() == record.DayOfWeek.ToLowerInvariant());
                                if (LOVWeek != null)
                                {
                                    record.DayOfWeek = LOVWeek.ValueName;
                                }
                                // The " " set here does not last: every non-monthly schedule,
                                // weekly included, reaches the else branch below, which sets
                                // datesuffix to "".
                                datesuffix = " ";
                            }

                            // Fundname is a class-level field that is overwritten for each record.
                            // Only the exact language code "en" selects the English name; every
                            // other language uses the Thai name. A missing name becomes "" and a
                            // present one is trimmed.
                            if (PrinoMex.Current.Language == "en")
                            {
                                if (record.FundNameEN == null)
                                {
                                    Fundname = "";
                                }
                                else
                                {
                                    Fundname = record.FundNameEN.Trim();

                                }
                            }
                            else
                            {
                                if (record.FundNameTH == null)
                                {
                                    Fundname = "";
                                }
                                else
                                {
                                    Fundname = record.FundNameTH.Trim();

                                }
                            }


                            // ToFundName follows the same language rule but is only shown on
                            // switching rows, where it names the target fund.
                            if (PrinoMex.Current.Language == "en")
                            {
                                if (record.ToFundNameEN == null)
                                {
                                    ToFundName = "";
                                }
                                else
                                {
                                    ToFundName = record.ToFundNameEN.Trim();

                                }
                            }
                            else
                            {
                                if (record.ToFundNameTH == null)
                                {
                                    ToFundName = "";
                                }
                                else
                                {
                                    ToFundName = record.ToFundNameTH.Trim();

                                }
                            }


                            // Days 28 to 31 are collapsed to "99" before the lookup, so all four
                            // share the ListOfMonth entry whose Order is 99. For example, "30"
                            // becomes "99", and then the ValueName of the Order 99 entry replaces
                            // DayOfMonth. The ordinal suffix is built from that replaced value,
                            // not from the raw day.
                            if (record.ScheduleType == "M")
                            {
                                if (record.DayOfMonth == "28" || record.DayOfMonth == "29" || record.DayOfMonth == "30" || record.DayOfMonth == "31")
                                {
                                    record.DayOfMonth = "99";
                                }
                                record.DayOfMonth = RSPMasterModel.Current.ListOfMonth.ListOfValues.FirstOrDefault(r => r.Order == int.Parse(record.DayOfMonth)).ValueName.ToString();
                                datesuffix = OrdinalNumbersUtils.GetOrdinalNumbers(record.DayOfMonth);

                            }
                            else
                            {
                                datesuffix = "";
                            }



                            // Four channel codes, compared after upper-casing, are rewritten to
                            // StringResources.channel_KSAM. From here on, the channel tests below
                            // only need to compare against that single value.
                            if (record.AddChannel.GetValueOrDefault("").ToUpper() == "KSAM" || record.AddChannel.GetValueOrDefault("").ToUpper() == "ACCESS" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMMOB" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMNET")
                            {
                                record.AddChannel = StringResources.channel_KSAM;
                            }

                            // tranC is copied into the fund_code and fund_name flags on every row.
                            // It is false only for redemptions from that channel whose withdrawal
                            // bank code is not "025".
                            var tranC = true;
                            if (record.TranCode == RSPTranCode.Redeem && record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025")
                            {
                                tranC = false;          //Hidden
                            }

                            // Both subscription transaction codes go to the same tab and are
                            // always shown in THB.
                            if (record.TranCode == RSPTranCode.SubsTR || record.TranCode == RSPTranCode.SubsCreditCard)
                            {
                                unit = "THB";
                                string acct = "";
                                // For that channel with another bank, the source is shown
                                // unmasked: the credit card when PaymentType is "C", otherwise the
                                // withdrawal account. All other subscriptions show the withdrawal
                                // account masked by AccountUtils.GetTypeMaskAccount.
                                if (record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025")
                                {
                                    
                                    if (record.PaymentType == "C")
                                    {
                                        acct = $"{MutualFundResources.RSP_From} {record.CreditCard}";
                                    }
                                    else
                                    {
                                        acct = $"{MutualFundResources.RSP_From} {record.WithdrawAcct}";
                                    }
                                }
                                else
                                {
                                    acct = $"{MutualFundResources.RSP_From} {AccountUtils.GetTypeMaskAccount(record.WithdrawAcct)}";
                                }
                                    // Amount uses N2, so "1500" becomes "1,500.00" under a culture
                                    // with comma grouping. decimal.Parse throws if Amount is not
                                    // numeric in the current culture.
                                    var SubsList = new ScheduleRowItem
                                    {
                                        FundCode = record.FundCode,
                                        FundName = Fundname,
                                        fund_code = tranC,
                                        fund_name = tranC,
                                        Amount = string.Format("{0:N2}", decimal.Parse(record.Amount)),
                                        ScheduleDisplay = GetScheduleDisplay(record),
                                        AccountNo = acct,
                                        Datesuffix = datesuffix,
                                        Unit = unit,
                                        Entity = record
                                    };
                                    SubcriptionList.Add(SubsList);
                            }
                            else if (record.TranCode == RSPTranCode.Redeem)
                            {
                                // On redemption rows, FundCode and FundName hold the masked target
                                // account and its type, while AccountNo names the source fund. The
                                // row fields are reused with a different meaning from subscription
                                // rows.
                                var acct = AccountUtils.GetTypeMaskAccount(record.WithdrawAcct);
                                var acctype = AccountUtils.GetDisplayAccountType(record.WithdrawAcct);

                                // Under the same channel and other-bank condition that hides the
                                // row's fund flags, the account and account type are cleared to
                                // null.
                                if (record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025")
                                {
                                    acct = null;
                                    acctype = null;
                                }

                                // RedeemSwitchType "B" shows a THB amount with two decimals. Any
                                // other value shows a unit count from record.Unit with four
                                // decimals, so "12.5" becomes "12.5000".
                                if (record.RedeemSwitchType == "B")
                                {
                                    unit = "THB";
                                    var Redeem = new ScheduleRowItem
                                    {
                                        FundCode = acct,
                                        FundName = acctype,
                                        fund_code = tranC,
                                        fund_name = tranC,
                                        Amount = string.Format("{0:N2}", decimal.Parse(record.Amount)),
                                        ScheduleDisplay = GetScheduleDisplay(record),
                                        AccountNo = $"{MutualFundResources.From} {record.FundCode}",
                                        Datesuffix = datesuffix,
                                        Unit = unit,
                                        Entity = record
                                    };
                                    RedemptionList.Add(Redeem);
                                }
                                else
                                {
                                    unit = ScheduleListResource.schedule_Unit;
                                    var Redeem = new ScheduleRowItem
                                    {
                                        FundCode = acct,
                                        FundName = acctype,
                                        fund_code = tranC,
                                        fund_name = tranC,
                                        Amount = string.Format("{0:N4}", decimal.Parse(record.Unit)),
                                        ScheduleDisplay = GetScheduleDisplay(record),
                                        AccountNo = $"{MutualFundResources.From} {record.FundCode}",
                                        Datesuffix = datesuffix,
                                        Unit = unit,
                                        Entity = record
                                    };
                                    RedemptionList.Add(Redeem);
                                }
                            }
                            else if (record.TranCode == RSPTranCode.Switch)
                            {
                                // Switching rows show the target fund in FundCode and FundName and
                                // the source fund in AccountNo. They use the same "B" rule for THB
                                // versus units as redemptions.
                                if (record.RedeemSwitchType == "B")
                                {
                                    unit = "THB";
                                    var Switch = new ScheduleRowItem
                                    {
                                        FundCode = record.ToFundCode,
                                        FundName = ToFundName,
                                        fund_code = tranC,
                                        fund_name = tranC,
                                        Amount = string.Format("{0:N2}", decimal.Parse(record.Amount)),
                                        ScheduleDisplay = GetScheduleDisplay(record),
                                        AccountNo = $"{MutualFundResources.Today_Switch_From} {record.FundCode}",
                                        Datesuffix = datesuffix,
                                        Unit = unit,
                                        Entity = record
                                    };
                                    SwitchingList.Add(Switch);
                                }
                                else
                                {
                                    unit = ScheduleListResource.schedule_Unit;
                                    var Switch = new ScheduleRowItem
                                    {
                                        FundCode = record.ToFundCode,
                                        FundName = ToFundName,
                                        fund_code = tranC,
                                        fund_name = tranC,
                                        Amount = string.Format("{0:N4}", decimal.Parse(record.Unit)),
                                        ScheduleDisplay = GetScheduleDisplay(record),
                                        AccountNo = $"{MutualFundResources.Today_Switch_From} {record.FundCode}",
                                        Datesuffix = datesuffix,
                                        Unit = unit,
                                        Entity = record
                                    };
                                    SwitchingList.Add(Switch);
                                }
                            }
                        }

                        // Only the list for the currently flagged tab is bound here. If no tab
                        // flag is set, ItemsSource stays null from the clearing above and neither
                        // flag is raised.
                        if (isShowline1)
                        {
                            if (SubcriptionList.Count!=0)
                            {
                                ShowList.ItemsSource = SubcriptionList;
                                isShowlist = true;
                                OnPropertyChanged("isShowlist");
                                _statementLoading = false;
                            }
                            else
                            {
                                isShowNull = true;
                                OnPropertyChanged("isShowNull");
                            }
                        }
                        else if (isShowline2)
                        {
                            if (RedemptionList.Count != 0)
                            {
                                ShowList.ItemsSource = RedemptionList;
                                isShowlist = true;
                                OnPropertyChanged("isShowlist");
                                _statementLoading = false;
                            }
                            else
                            {
                                isShowNull = true;
                                OnPropertyChanged("isShowNull");
                            }
                        }
                        else if (isShowline3)
                        {
                            if (SwitchingList.Count != 0)
                            {
                                ShowList.ItemsSource = SwitchingList;
                                isShowlist = true;
                                OnPropertyChanged("isShowlist");
                                _statementLoading = false;
                            }
                            else
                            {
                                isShowNull = true;
                                OnPropertyChanged("isShowNull");
                            }
                        }
                    }

                   
                }
                else {
                    // A successful call with no records only raises the empty-state flag. It does
                    // not navigate away.
                    isShowNull = true;
                    OnPropertyChanged("isShowNull");
                }
             }
            else if (listRSP?.ErrorCode == "M0492")
            {
                await DisplayAlert("", TransferResources.transfer_rsp_downtime_notify, StringResources.error_button_ok);
                // The page is popped when the navigation stack has entries. Otherwise the app goes
                // straight to the overview page.
                if (this.Navigation.NavigationStack != null && this.Navigation.NavigationStack.Count > 0)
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
                // Both a null response and a blank ErrorMessage show the generic unexpected-error
                // text. Any other message is shown exactly as the service returned it.
                if ((listRSP?.ErrorMessage).IsNullOrEmpty() || (listRSP?.ErrorMessage).IsNullOrEmptyOrWhiteSpace())
                {
                    await DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                }
                else
                {
                    await DisplayAlert("", listRSP.ErrorMessage, StringResources.error_button_ok);
                }
                if (this.Navigation.NavigationStack != null && this.Navigation.NavigationStack.Count > 0)
                {
                    await Navigation.PopAsync();
                }
                else
                {
                    NavigationUtils.GoToOverviewPage();
                }
            }

            // This also runs after PopAsync has completed in the error branches, so the sign is
            // removed from a page that is already off the stack.
            FullWaitingSign.RemoveWaitingSign(this);
        }
        private async Task LoadScheduleList()
        {
            // LoadActivePlans runs on the UI thread because it touches bound controls. The
            // returned Task completes without waiting for the load to finish.
            Device.BeginInvokeOnMainThread(LoadActivePlans);
        }
        /// <summary>
        /// This is a tab handler: it only switches visibility and rebinds the cached
        /// SubcriptionList, without calling the service. Before LoadActivePlans has built the list,
        /// or when the list is empty, it shows the empty state.
        /// </summary>
        void ShowSubscriptionList()
        {
            FullWaitingSign.ShowWaitingSign(this);
            // Exactly one isShowline flag is true after this step. LoadActivePlans reads these
            // flags to pick which list to bind after a reload.
            isShowline1 = true;
            isShowline2 = false;
            isShowline3 = false;

            // The property names are passed as strings, so they must match the bound property
            // names exactly, or the XAML will not update.
            OnPropertyChanged("isShowline1");
            OnPropertyChanged("isShowline2");
            OnPropertyChanged("isShowline3");

            // The selected tab is drawn at full opacity and the other two at 0.5.
            opacitySubcrib = 1;
            opacityRedemp = 0.5;
            opacitySwitch = 0.5;
            OnPropertyChanged("opacitySubcrib");
            OnPropertyChanged("opacityRedemp");
            OnPropertyChanged("opacitySwitch");
            // isShowlist and isShowNull are always set as opposites here, so the list and the
            // empty-state view are never visible together.
            if (SubcriptionList != null && SubcriptionList.Count != 0)
            {
                isShowNull = false;
                OnPropertyChanged("isShowNull");
                ShowList.ItemsSource = SubcriptionList;

                isShowlist = true;
                OnPropertyChanged("isShowlist");

            }
            else
            {
                isShowlist = false;
                OnPropertyChanged("isShowlist");

                isShowNull = true;
                OnPropertyChanged("isShowNull");
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }
        /// <summary>
        /// Selects the redemption tab, in the same way as ShowSubscriptionList.
        /// </summary>
        void ShowRedemptionList()
        {
            // The waiting sign is shown and removed within this same synchronous call, with no
            // work awaited in between.
            FullWaitingSign.ShowWaitingSign(this);
            isShowline1 = false;
            isShowline2 = true;
            isShowline3 = false;

            OnPropertyChanged("isShowline1");
            OnPropertyChanged("isShowline2");
            OnPropertyChanged("isShowline3");

            opacitySubcrib = 0.5;
            opacityRedemp = 1;
            opacitySwitch = 0.5;
            OnPropertyChanged("opacitySubcrib");
            OnPropertyChanged("opacityRedemp");
            OnPropertyChanged("opacitySwitch");

            // This reads the RedemptionList built by the last LoadActivePlans. A null list, before
            // any successful load, is treated the same as an empty one.
            if (RedemptionList != null && RedemptionList.Count != 0)
            {
                ShowList.ItemsSource = RedemptionList;
                isShowlist = true;
                OnPropertyChanged("isShowlist");

                isShowNull = false;
                OnPropertyChanged("isShowNull");
            }
            else
            {
                isShowlist = false;
                OnPropertyChanged("isShowlist");

                isShowNull = true;
                OnPropertyChanged("isShowNull");
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }
        /// <summary>
        /// Selects the switching tab, in the same way as ShowSubscriptionList.
        /// </summary>
        void ShowSwitchingList()
        {
            FullWaitingSign.ShowWaitingSign(this);
                // This sets the same three flags as the other tab methods, so a later reload binds
                // SwitchingList.
                isShowline1 = false;
                isShowline2 = false;
                isShowline3 = true;

                OnPropertyChanged("isShowline1");
                OnPropertyChanged("isShowline2");
                OnPropertyChanged("isShowline3");

                opacitySubcrib = 0.5;
                opacityRedemp = 0.5;
                opacitySwitch = 1;
                OnPropertyChanged("opacitySubcrib");
                OnPropertyChanged("opacityRedemp");
                OnPropertyChanged("opacitySwitch");

            // This uses the same null-or-empty rule as the other tabs. Rows appear only after a
            // load that returned switching records.
            if (SwitchingList!=null && SwitchingList.Count != 0)
            {
                ShowList.ItemsSource = SwitchingList;
                isShowlist = true;
                OnPropertyChanged("isShowlist");

                isShowNull = false;
                OnPropertyChanged("isShowNull");

            }
            else
            {
                isShowlist = false;
                OnPropertyChanged("isShowlist");

                isShowNull = true;
                OnPropertyChanged("isShowNull");
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
