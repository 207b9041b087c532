/*
 * Loads the customer's active recurring mutual-fund plans for one account and shows them as three
 * switchable lists: subscriptions, redemptions and switches. OnAppearing starts BindData, which
 * fetches the plans, fills the shared lookup model, turns each record into a display row and shows
 * the list for the selected tab. The three tap handlers only change which prepared list is shown
 * and which tab looks active. The page is its own binding context, so every property change is
 * announced by hand with OnPropertyChanged. Tapping a row opens the detail page for that plan.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using static Xamarin.Essentials.Permissions;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Custom;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Helpers;
using BrasaRex.Sal;
using BrasaRex.Views.Common;
using BrasaRex.Views.Auth;
using BrasaRex.Views.Main;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RSPMutualFund;

namespace BrasaRex.Views.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RSPListSchedule : ContentPage
    {
        /// <summary>
        /// Connection is read once when the page is built and then used for every later fetch.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Account whose plans are listed; set in the constructor and passed on to the detail page.
        /// </summary>
        private AccountEntity Account;
        private bool _statementLoading;
        /// <summary>
        /// Fields used as scratch values while BindData builds rows; each record overwrites them
        /// before its row is made.
        /// </summary>
        public string datesuffix;
        public string unit;
        public string Fundname;
        public string ToFundName;
        private bool isloading = false;
        public RSPTranCode trantype_now = RSPTranCode.SubsTR;

        /// <summary>
        /// Row lists rebuilt on each BindData run, so a tab shows the data from the latest load.
        /// </summary>
        public List<ScheduleRowItem> SubcriptionList { get; set; }
        public List<ScheduleRowItem> RedemptionList { get; set; }
        public List<ScheduleRowItem> SwitchingList { get; set; }
        /// <summary>
        /// isShowNull and isShowlist drive the empty-state view and the list view; the opacity
        /// values mark the active tab as 1 and the others as 0.5.
        /// </summary>
        public bool isShowNull { get; set; }
        public bool isShowlist { get; set; }
        public double opacitySubcrib { get; set; }
        public double opacityRedemp { get; set; }
        public double opacitySwitch { get; set; }

        /// <summary>
        /// Exactly one of these three flags is true at a time; it selects which list BindData shows
        /// after loading and which tab underline is visible.
        /// </summary>
        public bool isShowline1 { get; set; }
        public bool isShowline2 { get; set; }
        public bool isShowline3 { get; set; }

        private System.IFormatProvider theCultureInfo;
        public RSPListSchedule(ProcessMode mode, AccountEntity account)
        {
            Account = account;
            opacitySubcrib = 1;
            opacityRedemp = 0.5;
            opacitySwitch = 0.5;
            isShowline1 = true;
            isShowline2 = false;
            isShowline3 = false;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML read the plain properties above; because
            // they raise no change events of their own, each change later calls OnPropertyChanged
            // by name.
            this.BindingContext = this;
        }

        /// <summary>
        /// Each time the page appears the data is loaded again, so returning from the detail page
        /// refreshes the lists.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Task.Run(BindData);
        }
        /// <summary>
        /// Task.Run only posts the work; the whole body runs on the main thread because it touches
        /// ShowList and shows alerts. The waiting sign is shown first and removed after every
        /// branch has finished.
        /// </summary>
        private async Task BindData()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                var RSPMutualFundList = new RSPMutualFundList
                {
                    RSPMutualFund = new List<RSPMutualFundEntity>()
                };
                // The empty list built above is replaced by the service result, which may be null;
                // every later check uses ?. for that reason.
                RSPMutualFundList = await connection.ListActiveRSPMutualFundTransaction(PrinoMex.Current.CustomerProfile.CIFID, Account.AccNo);
                // The shared lookup model must be ready before the loop, because weekday and
                // month-day translation read its ListOfWeek and ListOfMonth.
                await RSPMasterModel.Current.Init();
                // Clearing the source first means an error or empty result leaves no rows from an
                // earlier load on screen.
                ShowList.ItemsSource = null;
                // "0000" is the success code; only this branch builds rows.
                if (RSPMutualFundList?.ErrorCode == "0000")
                {
                    if (RSPMutualFundList != null && RSPMutualFundList.RSPMutualFund?.Count > 0)
                    {
                        if (RSPMutualFundList.RSPMutualFund != null)
                        {
                            // New lists are made on every successful load, so rows from an earlier
                            // visit are not mixed with new ones.
                            SubcriptionList = new List<ScheduleRowItem>();
                            RedemptionList = new List<ScheduleRowItem>();
                            SwitchingList = new List<ScheduleRowItem>();
                            foreach (var record in RSPMutualFundList.RSPMutualFund)
                            {

                                // Weekly plans store a weekday name; it is matched
                                // case-insensitively against the week lookup and replaced with
                                // that entry's display value. If no entry matches, the stored name
                                // is kept.
                                if (record.ScheduleType == "W")
                                {
                                    var item = RSPMasterModel.Current.ListOfWeek.ListOfValues.FirstOrDefault(lov => lov.ListOfValueName.ToLowerInvariant() == record.DayOfWeek.ToLowerInvariant());
                                    if (item != null)
                                    {
                                        record.DayOfWeek = item.ValueName;
                                    }
                                    // The monthly check below sets datesuffix again in its else
                                    // branch, so weekly rows end up with an empty suffix.
                                    datesuffix = " ";
                                }

                                // The fund names are picked by app language: English when the
                                // language is "en", Thai otherwise. A missing name becomes an
                                // empty string and a present one is trimmed.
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
                                // The target fund name follows the same rule and is only shown on
                                // switch rows.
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


                                // Monthly days 28, 29, 30 and 31 are all folded into the single
                                // month lookup entry whose Order is 99. For example "30" becomes
                                // "99" and takes that entry's ValueName, while "5" takes the
                                // ValueName of the entry with Order 5.
                                if (record.ScheduleType == "M")
                                {
                                    if (record.DayOfMonth == "28" || record.DayOfMonth == "29" || record.DayOfMonth == "30" || record.DayOfMonth == "31")
                                    {
                                        record.DayOfMonth = "99";
                                    }
                                    // The lookup expects a numeric day and a matching entry. The
                                    // translated text replaces DayOfMonth, and GetScheduleDisplay
                                    // later reads it in that form.
                                    record.DayOfMonth = RSPMasterModel.Current.ListOfMonth.ListOfValues.FirstOrDefault(r => r.Order == int.Parse(record.DayOfMonth)).ValueName.ToString();
                                    // The ordinal suffix is derived from the already translated
                                    // day value.
                                    datesuffix = OrdinalNumbersUtils.GetOrdinalNumbers(record.DayOfMonth);
                                }
                                else
                                    datesuffix = "";

                                // Four channel codes, compared in upper case, are all replaced by
                                // the shared channel_KSAM label, so the later checks test only
                                // that one label.
                                if (record.AddChannel.GetValueOrDefault("").ToUpper() == "KSAM" || record.AddChannel.GetValueOrDefault("").ToUpper() == "ACCESS"
                                    || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMMOB" || record.AddChannel.GetValueOrDefault("").ToUpper() == "KSMNET")
                                {
                                    record.AddChannel = StringResources.channel_KSAM;
                                }
                                // The flag is cleared only for redemptions added through that
                                // channel with a withdraw bank other than "025". Each row copies
                                // the same value into both fund_code and fund_name.
                                bool fund_code = true;
                                if (record.TranCode == RSPTranCode.Redeem && record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025")
                                {
                                    fund_code = false;
                                }
                                // Both subscription codes share one row layout with a baht amount.
                                if (record.TranCode == RSPTranCode.SubsTR || record.TranCode == RSPTranCode.SubsCreditCard)
                                {
                                    unit = "THB";
                                    string accountNo = "";
                                    // For that channel with another bank, the card or account
                                    // number is shown as stored: the card when PaymentType is "C",
                                    // the account otherwise. In every other case the account is
                                    // masked by AccountUtils.
                                    if (record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025")
                                    {
                                        if (record.PaymentType == "C")
                                            accountNo = MutualFundResources.RSP_From + " " + record.CreditCard;
                                        else
                                            accountNo = MutualFundResources.RSP_From + " " + record.WithdrawAcct;
                                    }
                                    else
                                    {
                                        accountNo = MutualFundResources.RSP_From + " " + AccountUtils.GetTypeMaskAccount(record.WithdrawAcct);
                                    }
                                    // Amount is formatted with two decimals in the current
                                    // culture, e.g. "1500" shows as "1,500.00" under an en-US
                                    // style culture. decimal.Parse expects Amount to hold a
                                    // number.
                                    var item = new ScheduleRowItem
                                    {
                                        FundCode = record.FundCode,
                                        FundName = Fundname,
                                        fund_code = fund_code,
                                        fund_name = fund_code,
                                        Amount = string.Format("{0:N2}", decimal.Parse(record.Amount)),
                                        ScheduleDisplay = GetScheduleDisplay(record),
                                        AccountNo = accountNo,
                                        Datesuffix = datesuffix,
                                        Unit = unit,
                                        Entity = record
                                    };
                                    SubcriptionList.Add(item);
                                }
                                else if (record.TranCode == RSPTranCode.Redeem)
                                {

                                    // On redemption rows the FundCode and FundName slots hold the
                                    // receiving account's masked number and type, and the
                                    // AccountNo line names the source fund.
                                    string account_code = AccountUtils.GetTypeMaskAccount(record.WithdrawAcct);
                                    string account_name = AccountUtils.GetDisplayAccountType(record.WithdrawAcct);
                                    // For that channel with another bank, both account fields are
                                    // set to null, so those rows show no receiving account.
                                    if (record.AddChannel == StringResources.channel_KSAM && record.WithdrawBank != "025")
                                    {
                                        account_code = null;
                                        account_name = null;
                                    }
                                    // A "B" type redemption is given as a baht amount with two
                                    // decimals. Any other type is given in units with four
                                    // decimals, so "12.5" shows as "12.5000".
                                    if (record.RedeemSwitchType == "B")
                                    {
                                        unit = "THB";
                                        var item = new ScheduleRowItem
                                        {
                                            FundCode = account_code,
                                            FundName = account_name,
                                            fund_code = fund_code,
                                            fund_name = fund_code,
                                            Amount = string.Format("{0:N2}", decimal.Parse(record.Amount)),
                                            ScheduleDisplay = GetScheduleDisplay(record),
                                            AccountNo = MutualFundResources.From + " " + record.FundCode,
                                            Datesuffix = datesuffix,
                                            Unit = unit,
                                            Entity = record
                                        };
                                        RedemptionList.Add(item);
                                    }
                                    else
                                    {
                                        unit = ScheduleListResource.schedule_Unit;
                                        var item = new ScheduleRowItem
                                        {
                                            FundCode = account_code,
                                            FundName = account_name,
                                            fund_code = fund_code,
                                            fund_name = fund_code,
                                            Amount = string.Format("{0:N4}", decimal.Parse(record.Unit)),
                                            ScheduleDisplay = GetScheduleDisplay(record),
                                            AccountNo = MutualFundResources.From + " " + record.FundCode,
                                            Datesuffix = datesuffix,
                                            Unit = unit,
                                            Entity = record
                                        };
                                        RedemptionList.Add(item);
                                    }
                                }
                                else if (record.TranCode == RSPTranCode.Switch)
                                {
                                    // On switch rows the target fund fills the FundCode and
                                    // FundName slots, and AccountNo names the source fund. The "B"
                                    // type again chooses baht over units.
                                    if (record.RedeemSwitchType == "B")
                                    {
                                        unit = "THB";
                                        var item = new ScheduleRowItem
                                        {
                                            FundCode = record.ToFundCode,
                                            FundName = ToFundName,
                                            fund_code = fund_code,
                                            fund_name = fund_code,
                                            Amount = string.Format("{0:N2}", decimal.Parse(record.Amount)),
                                            ScheduleDisplay = GetScheduleDisplay(record),
                                            AccountNo = MutualFundResources.Today_Switch_From + " " + record.FundCode,
                                            Datesuffix = datesuffix,
                                            Unit = unit,
                                            Entity = record
                                        };
                                        SwitchingList.Add(item);
                                    }
                                    else
                                    {
                                        unit = ScheduleListResource.schedule_Unit;
                                        var item = new ScheduleRowItem
                                        {
                                            FundCode = record.ToFundCode,
                                            FundName = ToFundName,
                                            fund_code = fund_code,
                                            fund_name = fund_code,
                                            Amount = string.Format("{0:N4}", decimal.Parse(record.Unit)),
                                            ScheduleDisplay = GetScheduleDisplay(record),
                                            AccountNo = MutualFundResources.Today_Switch_From + " " + record.FundCode,
                                            Datesuffix = datesuffix,
                                            Unit = unit,
                                            Entity = record
                                        };
                                        SwitchingList.Add(item);
                                    }
                                }
                            }

                            // After all records are sorted into lists, only the active tab's list
                            // is bound; the other lists wait for a tab tap. An empty active list
                            // shows the empty state instead.
                            if (isShowline1)
                            {
                                if (SubcriptionList.Count != 0)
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
                    else
                    {
                        // A success code with no records also shows the empty state.
                        isShowNull = true;
                        OnPropertyChanged("isShowNull");
                    }
                }
                else if (RSPMutualFundList?.ErrorCode == "M0492")
                {
                    // Before leaving the page, this error code shows a fixed downtime notice
                    // instead of the server message.
                    await DisplayAlert("", TransferResources.transfer_rsp_downtime_notify, StringResources.error_button_ok);
                    // The page pops back if the navigation stack has entries, and goes to the
                    // overview page otherwise.
                    if (Navigation.NavigationStack != null && Navigation.NavigationStack.Count > 0)
                        await Navigation.PopAsync();
                    else
                        NavigationUtils.GoToOverviewPage();
                }
                else
                {
                    // The server's message is shown when one is present; otherwise a generic
                    // message is used. A null response also reaches this branch, because both ?.
                    // code checks above fail.
                    if (!(RSPMutualFundList?.ErrorMessage).IsNullOrEmpty() || !(RSPMutualFundList?.ErrorMessage).IsNullOrEmptyOrWhiteSpace())
                        await DisplayAlert("", RSPMutualFundList.ErrorMessage, StringResources.error_button_ok);
                    else
                        await DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    if (Navigation.NavigationStack != null && Navigation.NavigationStack.Count > 0)
                        await Navigation.PopAsync();
                    else
                        NavigationUtils.GoToOverviewPage();
                }

                // Runs after every branch, including after a pop.
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        /// <summary>
        /// Builds the schedule text, stores it on the entity and returns it. BindData calls it
        /// after translating DayOfWeek and DayOfMonth, so the text contains the translated values.
        /// </summary>
        private string GetScheduleDisplay(RSPMutualFundEntity rspentity)
        {
            // Weekly text is the weekly label, the sub-label and the translated weekday.
            if (rspentity.ScheduleType == "W")
            {
                rspentity.ScheduleDisplay = TransferResources.schedule_recurring_weekly + ", " + TransferResources.schedule_label_subrecurring + " " + rspentity.DayOfWeek;
                return rspentity.ScheduleDisplay;
            }
            else if (rspentity.ScheduleType == "M" && rspentity.DayOfMonth != null && rspentity.StartDate != null && rspentity.EndDate != null)
            {
                // If the translated day contains "Last" or its Thai counterpart, that text is
                // shown as is. Otherwise it is parsed as a number, so a value such as "05" prints
                // as 5.
                if (rspentity.DayOfMonth.Contains("Last") || rspentity.DayOfMonth.Contains("สุดท้าย"))
                {
                    rspentity.ScheduleDisplay = TransferResources.schedule_recurring_monthly + ", " + TransferResources.schedule_label_subrecurring + " " + rspentity.DayOfMonth;
                    return rspentity.ScheduleDisplay;
                }
                else
                {
                    // decimal.Parse expects the translated day value to be numeric here.
                    rspentity.ScheduleDisplay = TransferResources.schedule_recurring_monthly + ", " + TransferResources.schedule_label_subrecurring + " " + decimal.Parse(rspentity.DayOfMonth);
                    return rspentity.ScheduleDisplay;
                }
            }
            else
            {
                // Every other case, including a monthly plan missing a start or end date, is
                // treated as one-time. The start date is parsed as yyyyMMdd with the
                // theCultureInfo provider. If parsing fails, whatever ScheduleDisplay the entity
                // already held is returned.
                if (DateTime.TryParseExact(rspentity.StartDate, "yyyyMMdd", this.theCultureInfo, DateTimeStyles.None, out var datetime))
                    rspentity.ScheduleDisplay = TransferResources.schedule_recurring_one_time + ", " + datetime.ToDateStringFormat(flagFormat: 0);
                return rspentity.ScheduleDisplay;
            }
        }

        /// <summary>
        /// The back button only pops this page; it does not wait for the navigation to finish.
        /// </summary>
        private void CustomNavigationBar_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        /// <summary>
        /// Opens the detail page for the tapped row. The lookup model is loaded first behind the
        /// waiting sign, because the detail page is given the raw entity. Any exception is caught
        /// and ignored, so a failed navigation leaves this page as it is.
        /// </summary>
        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    // After navigating, the selection is set back to null so the same row can be
                    // tapped again. The extra event this raises, with a null item, is skipped by
                    // the null check above.
                    ScheduleRowItem selectedlist = e.SelectedItem as ScheduleRowItem;
                    if (selectedlist != null)
                    {
                        if (selectedlist != null)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            await RSPMasterModel.Current.Init();
                            FullWaitingSign.RemoveWaitingSign(this);
                            await NavigationUtils.PushPageWithoutTabBar(this, new ScheduleDetailPage(selectedlist.Entity, Account));

                        }
                    }
                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each tab handler sets its own line flag and full opacity, dims the other two, and then
        /// binds that tab's list or shows the empty state. The lists are not fetched again here;
        /// they come from the last BindData run.
        /// </summary>
        private void Subscribtion_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                isShowline1 = true;
                isShowline2 = false;
                isShowline3 = false;
                OnPropertyChanged("isShowline1");
                OnPropertyChanged("isShowline2");
                OnPropertyChanged("isShowline3");
                opacitySubcrib = 1;
                opacityRedemp = 0.5;
                opacitySwitch = 0.5;
                OnPropertyChanged("opacitySubcrib");
                OnPropertyChanged("opacityRedemp");
                OnPropertyChanged("opacitySwitch");
                // The list may still be null if BindData has not yet built it or did not succeed,
                // so null is treated the same as empty.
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
            });
        }
        /// <summary>
        /// Same steps as the subscription tab, for the redemption list and the second line flag.
        /// </summary>
        private void Redemption_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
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
                // Shows the empty state when no redemption rows have been built.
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
            });
        }
        /// <summary>
        /// Same steps as the other tabs, for the switch list and the third line flag.
        /// </summary>
        private void Switching_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FullWaitingSign.ShowWaitingSign(this);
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
                // Shows the empty state when no switch rows have been built.
                if (SwitchingList != null && SwitchingList.Count != 0)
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
            });
        }
    }
}
