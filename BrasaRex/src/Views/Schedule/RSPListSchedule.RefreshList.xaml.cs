/*
 * Loads a customer's active regular investment plans for one account from the service and turns
 * each plan record into a display row, grouped by transaction kind. The page's shared fields
 * (Fundname, ToFundName, datesuffix, unit) are overwritten for every record and then copied into
 * that record's row. Each record is changed in place before it is stored on its row: channel
 * codes, weekday and day-of-month become display text. Only the list for the selected tab is
 * bound, and the other two stay in their fields. Error replies show an alert and leave the page,
 * while an exception shows an alert and keeps the page open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RSPMutualFund;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Schedule
{
    public partial class RSPListSchedule : ContentPage
    {
        /// <summary>
        /// Reloads the active regular investment plans for the current customer and account, sorts
        /// them into subscription, redemption and switch rows, and binds only the list for the
        /// selected tab. The waiting sign shown here is removed at the end, and an exception
        /// thrown while loading shows the unexpected error message before that.
        /// </summary>
        private async void RefreshList()
        {
            // Shown before the service call and removed at the end of the method, after the
            // success branch, both error branches and the catch.
            FullWaitingSign.ShowWaitingSign(this);
            // The reply starts as an empty list, but the awaited call below replaces it, so the
            // later null checks test the service result.
            RSPMutualFundList rsp_res = new RSPMutualFundList();
            rsp_res.RSPMutualFund = new List<RSPMutualFundEntity>();
            try
            {
                // The customer's CIF ID and the page's account number pick the plans to load.
                rsp_res = await connection.ListActiveRSPMutualFundTransaction(PrinoMex.Current.CustomerProfile.CIFID, Account.AccNo);
                // The master lists for weekdays and month days must be loaded before the loop
                // below looks up display names in them.
                await RSPMasterModel.Current.Init();
                // Cleared before any branch runs, so a failed or empty reload leaves no old rows
                // bound.
                ShowList.ItemsSource = null;
                
                // "0000" is the only code that builds rows, "M0492" shows a downtime notice, and
                // any other code, or a null reply, takes the general error branch.
                if (rsp_res?.ErrorCode == "0000")
                {
                    // A null reply or a null fund list takes the no-plans or the error branch.
                    if (rsp_res != null && rsp_res.RSPMutualFund?.Count > 0)
                    {
                        
                         if (rsp_res.RSPMutualFund != null) {
                            SubcriptionList = new List<ScheduleRowItem>();
                            RedemptionList = new List<ScheduleRowItem>();
                            SwitchingList = new List<ScheduleRowItem>();

                            foreach (var record in rsp_res.RSPMutualFund)
                            {
                                if (record.ScheduleType == "W")
                                {
                                    // Matching ignores case, so "MON" and "mon" find the same
                                    // entry, which supplies the display name. An unmatched day
                                    // keeps its raw value. A null DayOfWeek throws and ends in the
                                    // catch.
                                    var day = RSPMasterModel.Current.ListOfWeek.ListOfValues.FirstOrDefault(lov => lov.ListOfValueName.ToLowerInvariant() == record.DayOfWeek.ToLowerInvariant());
                                    if (day != null) {
                                        record.DayOfWeek = day.ValueName;
                                    }
                                    datesuffix = " ";
                                }

                            // With the "en" language the EN fund name is used, and with any other
                            // language the TH-named field is used. A null name becomes an empty
                            // string, and any other name is trimmed.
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

                            // The target fund name follows the same language and null rules. It is
                            // only shown on switch rows.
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


                            // For a monthly plan, the day number is replaced by the display value
                            // of the month-day entry whose Order matches. Days 28 to 31 are folded
                            // into order 99 first, so "30" looks up Order 99 while "15" looks up
                            // Order 15.
                            if (record.ScheduleType == "M")
                            {
                                if (record.DayOfMonth == "28" || record.DayOfMonth == "29" || record.DayOfMonth == "30" || record.DayOfMonth == "31")
                                {
                                    record.DayOfMonth = "99";

                                }
                                // A day that is not a number, or one with no matching entry,
                                // throws here and ends in the catch, with no list bound.
                                record.DayOfMonth = RSPMasterModel.Current.ListOfMonth.ListOfValues.FirstOrDefault(r => r.Order == int.Parse(record.DayOfMonth)).ValueName.ToString();
                                // The suffix is computed from the rewritten display value and not
                                // from the raw day. Non-monthly plans get an empty suffix.
                                datesuffix = OrdinalNumbersUtils.GetOrdinalNumbers(record.DayOfMonth);
                            
                            }
                            else
                            {
                                datesuffix = "";
                            }

                            // Four channel codes, compared in upper case, all collapse into the
                            // one channel_KSAM resource text. The checks below compare against
                            // that text, so this step must come first.
                            if (record.AddChannel.GetValueOrDefault("").ToUpper() == "KSAM" || record.AddChannel.GetValueOrDefault("").ToUpper() == "ACCESS" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMMOB" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMNET")
                            {
                                record.AddChannel = StringResources.channel_KSAM;
                            }

                            // Copied into both fund_code and fund_name of the row. It becomes
                            // false only for a redemption from that channel whose withdraw bank is
                            // not "025".
                            bool b = true;

                            if (record.TranCode == RSPTranCode.Redeem && record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025")
                            {
                                b = false;
                            }

                                // Both payment routes, transfer and credit card, land in the
                                // subscription list with a baht amount.
                                if (record.TranCode == RSPTranCode.SubsTR || record.TranCode == RSPTranCode.SubsCreditCard)
                                {
                                    unit = "THB";
                                    string account = "";
                                    // For that channel with a bank other than "025", the raw card
                                    // number is shown when PaymentType is "C" and the raw withdraw
                                    // account otherwise. Every other subscription shows the
                                    // withdraw account masked.
                                    if (record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025") {
                                        if (record.PaymentType == "C")
                                        {
                                            account = $"{MutualFundResources.RSP_From} {record.CreditCard}";
                                        }
                                        else {
                                            account = $"{MutualFundResources.RSP_From} {record.WithdrawAcct}";
                                        }
                                    }
                                    else {
                                        account = $"{MutualFundResources.RSP_From} {(AccountUtils.GetTypeMaskAccount(record.WithdrawAcct))}";
                                    
                                    }
                                    // GetScheduleDisplay receives the record after its day and
                                    // channel fields were rewritten above, and Entity keeps that
                                    // same changed record.
                                    ScheduleRowItem _model = new ScheduleRowItem()
                                    {
                                        FundCode = record.FundCode,
                                        FundName = Fundname,
                                        fund_code = b,
                                        fund_name = b,
                                        Amount = $"{decimal.Parse(record.Amount):N2}",
                                        ScheduleDisplay = GetScheduleDisplay(record),
                                        AccountNo = account,
                                        Datesuffix = datesuffix,
                                        Unit = unit,
                                        Entity = record
                                    };

                                    SubcriptionList.Add(_model);
                                }
                                else if (record.TranCode == RSPTranCode.Redeem)
                                {

                                    // A redemption row shows the receiving account in the fund
                                    // code and name slots and puts the fund code into AccountNo.
                                    var Account = AccountUtils.GetTypeMaskAccount(record.WithdrawAcct);
                                    var account_name = AccountUtils.GetDisplayAccountType(record.WithdrawAcct);
                                    // Same channel and bank test as the flag above. Both slots
                                    // become null, so the row shows no account.
                                    if (record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025")
                                    {
                                        Account = null;
                                        account_name = null;
                                    }

                                // Type "B" redeems a baht amount with two decimals. Any other type
                                // redeems a unit count, which is taken from record.Unit and shown
                                // with four decimals, so "12.5" becomes "12.5000".
                                if (record.RedeemSwitchType == "B")
                                {
                                    unit = "THB";
                                    ScheduleRowItem _model = new ScheduleRowItem()
                                    {
                                        FundCode = Account,
                                        FundName = account_name,
                                        fund_code = b,
                                        fund_name = b,
                                        Amount = $"{decimal.Parse(record.Amount):N2}",
                                        ScheduleDisplay = GetScheduleDisplay(record),
                                        AccountNo = MutualFundResources.From + " " + (record.FundCode),
                                        Datesuffix = datesuffix,
                                        Unit = unit,
                                        Entity = record
                                    };

                                    RedemptionList.Add(_model);
                                }
                                else
                                {
                                    unit = ScheduleListResource.schedule_Unit;
                                    ScheduleRowItem _model = new ScheduleRowItem()
                                    {
                                        FundCode = Account,
                                        FundName = account_name,
                                        fund_code = b,
                                        fund_name = b,
                                        Amount = $"{decimal.Parse(record.Unit):N4}",
                                        ScheduleDisplay = GetScheduleDisplay(record),
                                        AccountNo = MutualFundResources.From + " " + (record.FundCode),
                                        Datesuffix = datesuffix,
                                        Unit = unit,
                                        Entity = record
                                    };

                                    RedemptionList.Add(_model);
                                }

                            }
                                else if (record.TranCode == RSPTranCode.Switch)
                                {
                                    // A switch row shows the target fund in the fund slots and the
                                    // source fund code after the switch-from prefix. "B" again
                                    // means a baht amount, and any other type means units with
                                    // four decimals.
                                    if (record.RedeemSwitchType == "B")
                                    {
                                        unit = "THB";
                                        ScheduleRowItem _model = new ScheduleRowItem()
                                        {
                                            FundCode = record.ToFundCode,
                                            FundName = ToFundName,
                                            fund_code = b,
                                            fund_name = b,
                                            Amount = $"{decimal.Parse(record.Amount):N2}",
                                            ScheduleDisplay = GetScheduleDisplay(record),
                                            AccountNo = MutualFundResources.Today_Switch_From + " " + (record.FundCode),
                                            Datesuffix = datesuffix,
                                            Unit = unit,
                                            Entity = record
                                        };

                                        SwitchingList.Add(_model);
                                    }
                                    else
                                    {
                                        unit = ScheduleListResource.schedule_Unit;
                                        ScheduleRowItem _model = new ScheduleRowItem()
                                        {
                                            FundCode = record.ToFundCode,
                                            FundName = ToFundName,
                                            fund_code = b,
                                            fund_name = b,
                                            Amount = $"{decimal.Parse(record.Unit):N4}",
                                            ScheduleDisplay = GetScheduleDisplay(record),
                                            AccountNo = MutualFundResources.Today_Switch_From + " " + (record.FundCode),
                                            Datesuffix = datesuffix,
                                            Unit = unit,
                                            Entity = record
                                        };

                                        SwitchingList.Add(_model);
                                    }
                                }

                            }

                            // Only one tab flag is honoured, tested in order 1, 2, 3. If none is
                            // set, nothing is bound even though all three lists were built.
                            if (isShowline1)
                            {
                                if (SubcriptionList.Count == 0)
                                {
                                    // An empty list for the selected tab raises the empty-state
                                    // flag instead of binding.
                                    isShowNull = true;
                                    OnPropertyChanged("isShowNull");
                                }
                                else
                                {
                                    ShowList.ItemsSource = SubcriptionList;
                                    isShowlist = true;
                                    OnPropertyChanged("isShowlist");
                                    // Cleared only when a list is actually bound. The empty-state
                                    // branches leave it as it was.
                                    _statementLoading = false;
                                }
                            }
                            else if (isShowline2)
                            {
                                if (RedemptionList.Count == 0)
                                {
                                    isShowNull = true;
                                    OnPropertyChanged("isShowNull");
                                }
                                else
                                {
                                    ShowList.ItemsSource = RedemptionList;
                                    isShowlist = true;
                                    OnPropertyChanged("isShowlist");
                                    _statementLoading = false;
                                }
                            }
                            else if (isShowline3)
                            {
                                if (SwitchingList.Count == 0)
                                {
                                    isShowNull = true;
                                    OnPropertyChanged("isShowNull");
                                }
                                else
                                {
                                    ShowList.ItemsSource = SwitchingList;
                                    isShowlist = true;
                                    OnPropertyChanged("isShowlist");
                                    _statementLoading = false;
                                }
                            }
                        }
                    }
                        else
                        {
                            // A success reply with a null or empty fund list shows the empty
                            // state.
                            isShowNull = true;
                            OnPropertyChanged("isShowNull");
                        }
                }
                else if (rsp_res?.ErrorCode == "M0492")
                {
                    // After the notice the page is left: it is popped if the navigation stack has
                    // pages, and otherwise the app goes to the overview page.
                    await DisplayAlert("", TransferResources.transfer_rsp_downtime_notify, StringResources.error_button_ok);

                    if (Navigation.NavigationStack != null && Navigation.NavigationStack.Count > 0)
                        await Navigation.PopAsync();
                    else
                        NavigationUtils.GoToOverviewPage();
                }
                else
                {

                    // Both helper checks must pass for the generic unexpected-error text to be
                    // shown. Otherwise the reply's own message is shown.
                    if (ExtentionStaticClass.IsNullOrEmpty(rsp_res?.ErrorMessage) && ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(rsp_res?.ErrorMessage))
                    {
                        await DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    }
                    else
                    {
                        await DisplayAlert("", rsp_res.ErrorMessage, StringResources.error_button_ok);
                    }


                    // Any error reply leaves the page the same way as the downtime case.
                    if (Navigation.NavigationStack != null && Navigation.NavigationStack.Count > 0)
                        await Navigation.PopAsync();
                    else
                        NavigationUtils.GoToOverviewPage();
                }

            }
            catch (Exception)
            {
                // An exception from the call, from parsing or from a lookup only shows the alert.
                // The page stays open and the method goes on to remove the waiting sign.
                await DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
