/*
 * Shows the details of one scheduled item and lets the user delete it or, for fund schedules, edit
 * it. One constructor takes a scheduled transfer or bill payment and builds read-only rows for
 * source, destination, amount, next run and recurrence. It sets ShowConfirmBtn true and ShowBtn
 * false. The other constructor takes a recurring fund subscription, redemption or switch, builds
 * its own rows and flips those two flags. Each constructor fills only the fields its mode needs,
 * so ConfirmButton_Clicked relies on _transaction, while the fund handlers rely on _schedule,
 * _account and Schedule. Both delete flows call the server inside Task.Run and marshal navigation
 * back with Device.BeginInvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Converters;
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.RSPMutualFund;
using BrasaRex.Views.Transfer;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;
using static BrasaRex.Resources.ScheduleListResource;
using static BrasaRex.Resources.StringResources;

namespace BrasaRex.Views.Schedule
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleDetailPage : ContentPage
    {
        /// <summary>
        /// Header text for the page, bound through BindingContext = this. Both constructors assign
        /// it and then raise OnPropertyChanged by hand, because an auto-property raises no change
        /// notification of its own.
        /// </summary>
        public string txtHeader { get; set; }
        /// <summary>
        /// The fund constructor builds this from the schedule's ScheduleType letter. It stays null
        /// for any type other than W, M or O, and also when a weekly or monthly day name has no
        /// match in the master lists. RemoveBtn_Clicked reads its RecurringType, MonthlyDate and
        /// WeeklyDate, and EditBtn_Clicked hands it to the edit pages.
        /// </summary>
        public TransferScheduleModel Schedule { get; set; }
        /// <summary>
        /// Transfer and bill-payment mode. Everything is computed once from the given entity and
        /// added to MainLayout in a fixed order; nothing here is refreshed later.
        /// </summary>
        public ScheduleDetailPage(SchedulerReminderBusinessEntity transaction)
        {
            connection = PrinoMex.Current.Connection;
            theCultureInfo = new CultureInfo("en-AU");
            // Kept so that ConfirmButton_Clicked can read ScheduleType and ScheduleID; it stays
            // null in fund mode.
            _transaction = transaction;
            // InitializeComponent must run before BackName and MainLayout are touched, because
            // those named XAML elements are created by it.
            InitializeComponent();

            BackName.Text = ScheduleListResource.schedule_msg_Header;
            NavigationPage.SetHasNavigationBar(this, false);
            // Makes this page's own properties (txtHeader, ShowConfirmBtn, ShowBtn) the binding
            // source for the XAML.
            BindingContext = this;

            // The transfer mode shows the confirm button and hides the fund buttons; the fund
            // constructor sets the opposite pair. Both raise PropertyChanged manually so that
            // bindings pick up the new values.
            ShowConfirmBtn = true;
            ShowBtn = false;
            OnPropertyChanged(nameof(ShowConfirmBtn));
            OnPropertyChanged(nameof(ShowBtn));
            // A null ScheduleType counts as 1 and gets the transfer header; every other value, 2
            // included, gets the bill-pay header.
            if (transaction.ScheduleType.GetValueOrDefault(1) == 1) //Transfer
            {
                txtHeader = ScheduleListResource.schedule_msg_TransferDetail;
            }
            else
            {
                txtHeader = ScheduleListResource.schedule_msg_BillpayDetail;
            }
            OnPropertyChanged(nameof(txtHeader));

            // The TransferOwner check comes first, so a TransferOwner schedule uses the bank image
            // even when ScheduleType is 2. Bill schedules use the biller's URL image or the
            // bundled default. The six P2P types use the PromptPay image and set _isPromptPay.
            // Every other type falls back to the bank image for ToBankCode.
            ImageSource savedCardImg;
            if (transaction.TransactionType == TransactionType.TransferOwner)
            {
                savedCardImg = AccountUtils.GetCircleBankImageSource(transaction.ToBankCode);
            }
            else if (transaction.ScheduleType.GetValueOrDefault(1) == 2 || transaction.TransactionType == TransactionType.BillPayment)
            {
                if (!transaction.BillerImgPath.IsNullOrEmptyOrWhiteSpace())
                {
                    // BillerImgPath must be an absolute URI here. A non-blank but malformed value
                    // makes new Uri throw, and the constructor throws with it.
                    savedCardImg = new UriImageSource()
                    {
                        Uri = new Uri(transaction.BillerImgPath),
                        CachingEnabled = true
                    };
                }
                else
                {
                    savedCardImg = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");
                }
            }
            else if (transaction.TransactionType == TransactionType.TransferP2PMobileOnUs ||
                       transaction.TransactionType == TransactionType.TransferP2PCitizenOnUs ||
                       transaction.TransactionType == TransactionType.TransferP2PCitizenOffUs ||
                       transaction.TransactionType == TransactionType.TransferP2PMobileOffUs ||
                       transaction.TransactionType == TransactionType.TransferP2PMobile ||
                       transaction.TransactionType == TransactionType.TransferP2PCitizen)
            {
                // Read further down to choose ToAccountName and the unhyphenated mask for the
                // destination row.
                _isPromptPay = true;
                savedCardImg = AccountUtils.GetImagePromptPayDetail(transaction.ToAccountNo, false);
            }
            else
            {
                savedCardImg = AccountUtils.GetCircleBankImageSource(transaction.ToBankCode);
            }

            // Formatted with two decimals in the current culture and suffixed with " THB"; for
            // example, 1500 becomes "1,500.00 THB" under an English culture.
            string amountTransfer = string.Format("{0:N2}", transaction.Amount) + " THB";
            List<String> amountServiceFee = new List<string>();
            // A fee line is produced only when TransferFee has a value, so a fee of 0 still gives
            // a line. The {amount} and {currency} placeholders in the pattern are replaced, and
            // "+" is prefixed; for example, a fee of 25 puts "25.00" in place of {amount}.
            if (transaction.TransferFee.HasValue)
            {
                amountServiceFee.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format("{0:N2}", transaction.TransferFee)).Replace("{currency}", TransferResources.transfer_thb));
            }

            // A missing next processing date is shown as "-" instead of leaving the row empty.
            string nextTrDateforDisplay;
            if (transaction.NextDateProcess.HasValue)
            {
                nextTrDateforDisplay = transaction.NextDateProcess.Value.ToDateStringFormat();
            }
            else
            {
                nextTrDateforDisplay = "-";
            }



            // Recurrence text; null means no schedule row is added at all. For example, a Monthly
            // schedule with start and end dates becomes the monthly label, then ", " and the start
            // date, then " - " and the end date. The end date is appended only when a start date
            // exists, and unknown recurring types fall back to the enum name.
            String scheduleForDisplay;
            // The default enum value is treated the same as Now, so an unset recurrence also hides
            // the schedule row.
            if (transaction.RecurringType == RecurringType.Now || transaction.RecurringType == default(RecurringType))
            {
                scheduleForDisplay = null;
            }
            else if (transaction.RecurringType == RecurringType.OneTimeSchedule)
            {
                scheduleForDisplay = TransferResources.schedule_recurring_one_time;
                if (transaction.StartDate.HasValue)
                {
                    scheduleForDisplay += ", " + transaction.StartDate.Value.ToDateStringFormat();
                }
            }
            else
            {
                if (transaction.RecurringType == RecurringType.Daily)
                {
                    scheduleForDisplay = TransferResources.schedule_recurring_daily;
                }
                else if (transaction.RecurringType == RecurringType.Weekly)
                {
                    scheduleForDisplay = TransferResources.schedule_recurring_weekly;
                }
                else if (transaction.RecurringType == RecurringType.Monthly)
                {
                    scheduleForDisplay = TransferResources.schedule_recurring_monthly;
                }
                else
                {
                    scheduleForDisplay = transaction.RecurringType.ToString();
                }

                if (transaction.StartDate.HasValue)
                {
                    scheduleForDisplay += ", " + transaction.StartDate.Value.ToDateStringFormat();
                    if (transaction.EndDate.HasValue)
                    {
                        scheduleForDisplay += " - " + transaction.EndDate.Value.ToDateStringFormat();
                    }



                }
            }
            // The source row always uses the image for the fixed code "025", whatever
            // FromAccountNo holds.
            var acc_service_from = AccountUtils.GetCircleBankImageSource("025");

            // Non-PromptPay destinations show the nickname detail with the hyphenated mask.
            // PromptPay ones switch to ToAccountName with the mask that has no hyphens.
            var AccountToDetail = transaction.ToAccountNickNameDetail;
            var accnotype = AccountUtils.GetTypeMaskAccount(transaction.ToAccountNo);
            if (_isPromptPay)
            {
                AccountToDetail = transaction.ToAccountName;
                accnotype = AccountUtils.GetTypeMaskAccountNoHyphen(transaction.ToAccountNo);
            }


            // Holds the chosen destination text in every case, not only for PromptPay schedules.
            toaccnoPromptPay = AccountToDetail;

            // The source and destination views are not added directly; they are wrapped together
            // in SYRORELConfirmArrow below.
            var acc_from = new SYRORELConfirmView(acc_service_from, TransferResources.confirm_label_from, transaction.FromAccountNickNameDetail, new string[] { AccountUtils.GetTypeMaskAccount(transaction.FromAccountNo) }, 0);

            var acc_service_to = new SYRORELConfirmView(savedCardImg, TransferResources.confirm_label_to, AccountToDetail, new string[] { accnotype }, 0);
            // The fee line computed above, if any, becomes the detail array of the amount row; an
            // empty list gives an empty array.
            var amount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.confirm_label_amount, amountTransfer, detail: amountServiceFee.ToArray());
            var scheduleView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), ScheduleListResource.schedule_msg_NextTran, nextTrDateforDisplay);
            SYRORELConfirmView scheduleView1 = null;
            if (scheduleForDisplay != null)
            {
                scheduleView1 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfSchedule.png"), TransferResources.confirm_label_schedule, scheduleForDisplay);
            }

            // Row order is the from/to pair, the amount, the next transaction date, and then the
            // recurrence row only when its text is not null.
            MainLayout.Children.Add(new SYRORELConfirmArrow(acc_from, acc_service_to, 0, 15));
            MainLayout.Children.Add(amount);
            MainLayout.Children.Add(scheduleView);
            if (scheduleView1 != null)
            {
                MainLayout.Children.Add(scheduleView1);
            }
        }
        //mutualfund//
        MutualFundInfoEntity mfInfo = new MutualFundInfoEntity();
        /// <summary>
        /// Taken from PrinoMex.Current when the page is built and used for every server call in
        /// both modes, except the confirm step in RemoveBtn_Clicked.
        /// </summary>
        private SyrorelConnection connection;
        /// <summary>
        /// Set only by the fund constructor, which also rewrites its AddChannel, DayOfWeek and
        /// DayOfMonth before any handler runs. It is null in transfer mode, where
        /// RemoveBtn_Clicked, EditBtn_Clicked and CheckFragileAsync are not meant to be reached.
        /// </summary>
        public BrasaRex.DTO.RSPMutualFund.RSPMutualFundEntity _schedule;
        private BrasaRex.DTO.AccountEntity _account;
        private SchedulerReminderBusinessEntity _transaction;



        /// <summary>
        /// Message name sent through MessagingCenter after a transfer schedule is deleted
        /// successfully.
        /// </summary>
        private const string deletefordetailpage = "delete-schedule";

        /// <summary>
        /// Ordinal suffix computed from the raw DayOfMonth text. Only the monthly schedule rows use
        /// it, through the constructor overload that takes the extra argument.
        /// </summary>
        public string datesuffix;



        /// <summary>
        /// Used only with the exact "yyyyMMdd" pattern when parsing fund start and end dates.
        /// </summary>
        private CultureInfo theCultureInfo;
        /// <summary>
        /// Label, third-argument text and detail-array text for the fund source and destination
        /// rows. Each TranCode branch of the fund constructor fills them differently.
        /// </summary>
        public string from;
        public string fromacc;
        public string fromaccname;
        public string to;
        public string toacc;
        public string toaccname;
        /// <summary>
        /// Label of the fund amount row. displayAmount, which differs only in case, holds the
        /// formatted value.
        /// </summary>
        public string displayamount;
        public string effectiveDate;
        private String displayAmount;
        /// <summary>
        /// Raw amount string passed to the delete request. It is set from either Amount or Unit in
        /// RemoveBtn_Clicked.
        /// </summary>
        private String amount;

        private string displayfundname;
        private string displaytofundname;
        /// <summary>
        /// These stay null when the schedule's date string does not parse, and the row then shows
        /// the label with nothing after the colon.
        /// </summary>
        private string displayStart;
        private string displayEnd;
        public string schedule_detail;

        /// <summary>
        /// The two default images are passed as imgPathDefault to the source and destination views,
        /// next to the chosen images.
        /// </summary>
        ImageSource displayFromAccountImage,
                    displayFromAccountImageDefault,
                    displayToAccountImage,
                    displayToAccountImageDefault;
        /// <summary>
        /// Recurring mutual-fund mode. It fills the display fields per TranCode, normalizes the
        /// channel and the day names on the given schedule, builds Schedule, and then adds the
        /// rows.
        /// </summary>
        public ScheduleDetailPage(
        BrasaRex.DTO.RSPMutualFund.RSPMutualFundEntity schedule,
        BrasaRex.DTO.AccountEntity account
        )
        {
            connection = PrinoMex.Current.Connection;
            theCultureInfo = new CultureInfo("en-AU");
            _schedule = schedule;
            // _account is used later by the delete request, and mfInfo.accEntity is the fallback
            // account for editing; each gets its own Clone() call.
            _account = account.Clone();
            mfInfo.accEntity = account.Clone();
            InitializeComponent();
            BackName.Text = MutualFundResources.RSP_Header;
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;

            ShowConfirmBtn = false;
            ShowBtn = true;
            OnPropertyChanged(nameof(ShowConfirmBtn));
            OnPropertyChanged(nameof(ShowBtn));

            // Started on a worker thread without being awaited. The W and M lookups below read
            // ListOfWeek and ListOfMonth from the same RSPMasterModel.Current.
            Task.Run(() => RSPMasterModel.Current.Init());
            // Any language other than "en" uses the Thai name, and a blank name becomes "".
            if (PrinoMex.Current.Language == "en")
            {
                displayfundname = !String.IsNullOrWhiteSpace(schedule.FundNameEN) ? schedule.FundNameEN.Trim() : "";
            }
            else
            {
                displayfundname = !String.IsNullOrWhiteSpace(schedule.FundNameTH) ? schedule.FundNameTH.Trim() : "";
            }
            // Four channel codes, compared after ToUpper, collapse into channel_KSAM. Later checks
            // compare only against channel_KSAM, and this rewritten value is also passed to the
            // arrow view and shown in the channel row.
            if (schedule.AddChannel.GetValueOrDefault().ToUpper() == "KSAM" || schedule.AddChannel.GetValueOrDefault().ToUpper() == "ACCESS"
            || schedule.AddChannel.GetValueOrDefault().ToUpper() == "KSMMOB" || schedule.AddChannel.GetValueOrDefault().ToUpper() == "KSMNET")
            {
                schedule.AddChannel = StringResources.channel_KSAM;
            }
            displayFromAccountImageDefault = MutualFundUtils.GetAssetCompImage("iconDefault");
            displayToAccountImageDefault = MutualFundUtils.GetAssetCompImage("iconDefault");

            // SubsTR and SubsCreditCard share this branch; the source is a payment account or card
            // and the destination is the fund.
            if (schedule.TranCode == RSPTranCode.SubsTR || schedule.TranCode == RSPTranCode.SubsCreditCard)
            {
                txtHeader = MutualFundResources.RSP_subscription;


                from = MutualFundResources.RSP_From;
                // A withdraw bank other than "025" on the KSAM channel shows either the card
                // number (PaymentType "C") or the raw withdraw account with the other-bank image.
                // All other cases show the display account type with the masked account and the
                // "025" bank image.
                if (schedule.WithdrawBank != "025" && schedule.AddChannel == StringResources.channel_KSAM)
                {
                    if (schedule.PaymentType == "C")
                    {
                        fromacc = schedule.CreditCard;
                        fromaccname = null;
                        displayFromAccountImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.creditCard_mf.png");
                    }
                    else
                    {
                        fromacc = schedule.WithdrawAcct;
                        fromaccname = null;
                        displayFromAccountImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.otherBank_mf.png");
                        DELETE_BT.IsEnabled = true;
                    }
                }
                else
                {
                    fromaccname = AccountUtils.GetTypeMaskAccount(schedule.WithdrawAcct);
                    fromacc = AccountUtils.GetDisplayAccountType(schedule.WithdrawAcct);
                    displayFromAccountImage = MutualFundUtils.GetBankImage("025");
                }
                to = MutualFundResources.RSP_To;
                toacc = schedule.FundCode;
                toaccname = displayfundname;
                displayToAccountImage = MutualFundUtils.GetAssetCompImage(schedule.AMCCode);
                displayamount = MutualFundResources.schedule_sub_amount;
                // decimal.Parse uses the current culture and throws on an empty or non-numeric
                // Amount; for example, "2000" becomes "2,000.00" followed by the THB label.
                displayAmount = string.Format("{0:N2}", decimal.Parse(schedule.Amount)) + " " + ScheduleListResource.schedule_THB;
                // Editing is disabled for card subscriptions and for the KSAM channel, and card
                // payments (PaymentType "C") also lose the delete button. Every other subscription
                // gets the edit button enabled.
                if (schedule.TranCode == RSPTranCode.SubsCreditCard || schedule.AddChannel == StringResources.channel_KSAM)
                {
                    if (schedule.PaymentType == "C")
                    {
                        DELETE_BT.IsEnabled = false;
                    }
                    EDIT_BT.IsEnabled = false;
                }
                else
                {
                    EDIT_BT.IsEnabled = true;
                }
            }
            else if (schedule.TranCode == RSPTranCode.Redeem)
            {
                txtHeader = MutualFundResources.RSP_redemption;

                from = MutualFundResources.Today_Redeem_From;
                fromacc = schedule.FundCode;
                if (PrinoMex.Current.Language == "en")
                {
                    fromaccname = schedule.FundNameEN.GetValueOrDefault().Trim();
                }
                else
                {
                    fromaccname = schedule.FundNameTH.GetValueOrDefault().Trim();
                }
                displayFromAccountImage = MutualFundUtils.GetAssetCompImage(schedule.AMCCode);

                to = MutualFundResources.Today_Redeem_To;
                // On the KSAM channel, an empty or "025" withdraw bank is shown as a formatted
                // account, and any other bank as the raw account with the other-bank image. Both
                // cases enable delete.
                if (schedule.AddChannel == StringResources.channel_KSAM)
                {
                    if (schedule.WithdrawBank.IsNullOrEmpty() || schedule.WithdrawBank == "025")
                    {
                        toacc = BrasaRex.Services.AccountUtils.GetDisplayAccountType(schedule.WithdrawAcct);
                        toaccname = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(schedule.WithdrawAcct);
                        displayToAccountImage = MutualFundUtils.GetBankImage("025");
                        DELETE_BT.IsEnabled = true;
                    }
                    else
                    {
                        toacc = schedule.WithdrawAcct;
                        toaccname = null;
                        displayToAccountImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.otherBank_mf.png");
                        DELETE_BT.IsEnabled = true;
                    }
                }
                else
                {
                    toacc = BrasaRex.Services.AccountUtils.GetDisplayAccountType(schedule.WithdrawAcct);
                    toaccname = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(schedule.WithdrawAcct);
                    displayToAccountImage = MutualFundUtils.GetBankImage("025");
                }
                // "B" shows a baht amount with two decimals. Any other value shows units with four
                // decimals; for example, Unit "150.5" becomes "150.5000" followed by the unit
                // label.
                if (schedule.RedeemSwitchType == "B")
                {
                    displayamount = MutualFundResources.Redeem_THB;
                    displayAmount = string.Format("{0:N2}", decimal.Parse(schedule.Amount)) + " " + ScheduleListResource.schedule_THB;
                }
                else
                {
                    displayamount = MutualFundResources.Redeem_Unit;
                    displayAmount = string.Format("{0:N4}", decimal.Parse(schedule.Unit)) + " " + ScheduleListResource.schedule_Unit;
                }
                // Redemptions from the KSAM channel cannot be edited here; every other channel
                // enables edit.
                if (schedule.AddChannel == StringResources.channel_KSAM)
                {
                    EDIT_BT.IsEnabled = false;
                }
                else
                {
                    EDIT_BT.IsEnabled = true;
                }
            }
            else if (schedule.TranCode == RSPTranCode.Switch)
            {
                // For switches the source is the current fund and the destination is ToFundCode,
                // with names chosen by language.
                txtHeader = MutualFundResources.RSP_switching;

                displayFromAccountImage = MutualFundUtils.GetAssetCompImage(schedule.AMCCode);

                from = MutualFundResources.Switch_From;
                fromacc = schedule.FundCode;
                fromaccname = displayfundname;

                to = MutualFundResources.Switch_To;
                if (PrinoMex.Current.Language == "en")
                {
                    displaytofundname = schedule.ToFundNameEN.GetValueOrDefault().Trim();
                }
                else
                {
                    displaytofundname = schedule.ToFundNameTH.GetValueOrDefault().Trim();
                }
                toacc = schedule.ToFundCode;
                toaccname = displaytofundname;
                // An empty ToAssetCompany falls back to the default icon.
                if (schedule != null && !schedule.ToAssetCompany.IsNullOrEmpty())
                {
                    displayToAccountImage = MutualFundUtils.GetAssetCompImage(schedule.ToAssetCompany);
                }
                else
                {
                    displayToAccountImage = MutualFundUtils.GetAssetCompImage("iconDefault");
                }
                if (schedule.RedeemSwitchType == "B")
                {
                    displayamount = MutualFundResources.Switch_Amount;
                    displayAmount = string.Format("{0:N2}", decimal.Parse(schedule.Amount)) + " " + ScheduleListResource.schedule_THB;
                }
                else
                {
                    displayamount = MutualFundResources.Switch_Units;
                    displayAmount = string.Format("{0:N4}", decimal.Parse(schedule.Unit)) + " " + ScheduleListResource.schedule_Unit;
                }
                if (schedule.AddChannel == StringResources.channel_KSAM)
                {
                    EDIT_BT.IsEnabled = false;
                }
                else
                {
                    EDIT_BT.IsEnabled = true;
                }
            }
            // Raised after the branches; if TranCode matches none of the three codes, txtHeader
            // stays null.
            OnPropertyChanged(nameof(txtHeader));

            // The single-letter ScheduleType, compared case-insensitively, decides Schedule. W and
            // M also replace the day text with the master list's spelling before ScheduleDisplay
            // is read into schedule_detail.
            if (schedule.ScheduleType.ToUpper() == "W")
            {
                // Case-insensitive match on ValueName. On a match DayOfWeek takes the list's exact
                // spelling (for example "MONDAY" becomes the list's "Monday") and WeeklyDate takes
                // the entry's Order.
                var wl = RSPMasterModel.Current.ListOfWeek.ListOfValues.FirstOrDefault(lov => lov.ValueName.ToLowerInvariant() == schedule.DayOfWeek.ToLowerInvariant());
                if (wl != null)
                {
                    schedule.DayOfWeek = wl.ValueName;
                    schedule_detail = schedule.ScheduleDisplay;
                    Schedule = new TransferScheduleModel()
                    {
                        RecurringType = RecurringType.Weekly,
                        WeeklyDate = wl.Order
                    };
                }
            }
            else if (schedule.ScheduleType.ToUpper() == "M")
            {
                // As in the weekly branch, an unknown day leaves Schedule null.
                var ml = RSPMasterModel.Current.ListOfMonth.ListOfValues.FirstOrDefault(lov => lov.ValueName.ToLowerInvariant() == schedule.DayOfMonth.ToLowerInvariant());
                // Computed from the raw DayOfMonth before the lookup, so datesuffix is set even
                // when no master entry matches.
                datesuffix = OrdinalNumbersUtils.GetOrdinalNumbers(schedule.DayOfMonth);
                if (ml != null)
                {
                    schedule.DayOfMonth = ml.ValueName;
                    schedule_detail = schedule.ScheduleDisplay;
                    Schedule = new TransferScheduleModel()
                    {
                        RecurringType = RecurringType.Monthly,
                        MonthlyDate = ml.Order
                    };
                }
            }
            else if (schedule.ScheduleType.ToUpper() == "O") {
                // One-time schedules need no day lookup and carry neither WeeklyDate nor
                // MonthlyDate.
                schedule_detail = schedule.ScheduleDisplay;
                Schedule = new TransferScheduleModel()
                {
                    RecurringType = RecurringType.OneTimeSchedule
                };
            }
            // First row: the fund account number in masked form.
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.amounttransfer_unit.png"), ScheduleListResource.schedule_UNH, AccountUtils.GetTypeMaskAccount(schedule.MFAccountNo), null, WidthRequestIcon: 40, HeightRequestIcon: 40, circleIcon: true));
            // The arrow view also receives TranCode, the normalized AddChannel and WithdrawBank,
            // along with the two fund-side views.
            MainLayout.Children.Add(new BrasaRex.Views.RSPMutualFund.SYRORELConfirmArrowNoToAcc(
                new SYRORELConfirmView(displayFromAccountImage, from, fromacc, new string[] { fromaccname }, 20, WidthRequestIcon: 40, HeightRequestIcon: 40, circleIcon: true, imgPathDefault: displayFromAccountImageDefault),
                new SYRORELConfirmView(displayToAccountImage, to, toacc, new string[] { toaccname }, 20, WidthRequestIcon: 40, HeightRequestIcon: 40, circleIcon: true, imgPathDefault: displayToAccountImageDefault),
                schedule.TranCode,
                schedule.AddChannel,
                schedule.WithdrawBank,
                0,
                0,
                10));
            // Amount row using the label and value chosen in the TranCode branch.
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.amount_rsp.png"), displayamount, displayAmount, null, 20, WidthRequestIcon: 40, HeightRequestIcon: 40, circleIcon: true));
            // Exact "yyyyMMdd" parsing; any other shape leaves displayStart or displayEnd null
            // without throwing.
            if (DateTime.TryParseExact(schedule.StartDate, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out DateTime sd))
            {
                displayStart = sd.ToDateStringFormat();
            }
            if (DateTime.TryParseExact(schedule.EndDate, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out DateTime ed))
            {
                displayEnd = ed.ToDateStringFormat();
            }

            // Each TranCode adds the same three row shapes. Monthly schedules whose day is not a
            // "last" day use the overload with datesuffix. Weekly or last-day schedules get start
            // and end lines without a suffix. One-time schedules get a single null detail line,
            // and any other type gets no schedule row.
            if (schedule.TranCode == RSPTranCode.SubsTR || schedule.TranCode == RSPTranCode.SubsCreditCard)
            {
                // Contains is case-sensitive, so only the exact "Last" text and the exact Thai
                // literal mark a last-day schedule. For example, DayOfMonth "Last day" goes to the
                // second shape.
                if (schedule.ScheduleType.ToUpper() == "M" && !schedule.DayOfMonth.Contains("Last") && !schedule.DayOfMonth.Contains("สุดท้าย"))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.calendar_rsp.png"),
                        MutualFundResources.RSP_Schedule,
                        schedule_detail,
                        new string[] {
                            $"{MutualFundResources.RSP_Start} : {displayStart}",
                            $"{MutualFundResources.RSP_End} : {displayEnd}"},
                        datesuffix,
                        20,
                        0,
                        false,
                        null,
                        40,
                        40,
                        true));
                }
                else if (schedule.ScheduleType.ToUpper() == "W" || schedule.DayOfMonth.Contains("Last") || schedule.DayOfMonth.Contains("สุดท้าย"))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.calendar_rsp.png"),
                        MutualFundResources.RSP_Schedule,
                        schedule_detail,
                        new string[] {
                            $"{MutualFundResources.RSP_Start} : {displayStart}",
                            $"{MutualFundResources.RSP_End} : {displayEnd}"},
                        20,
                        WidthRequestIcon: 40,
                        HeightRequestIcon: 40,
                        circleIcon: true));
                }
                else if (schedule.ScheduleType.ToUpper() == "O")
                {
                    // new string[1] is a one-element array holding null, so no start or end dates
                    // are shown for one-time schedules.
                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.calendar_rsp.png"),
                        MutualFundResources.RSP_Schedule,
                        schedule_detail,
                        new string[1],
                        20,
                        WidthRequestIcon: 40,
                        HeightRequestIcon: 40,
                        circleIcon: true));
                }
            }
            else if (schedule.TranCode == RSPTranCode.Redeem)
            {
                // Same three shapes as the subscription branch, with redemption schedules.
                if (schedule.ScheduleType.ToUpper() == "M" && !schedule.DayOfMonth.Contains("Last") && !schedule.DayOfMonth.Contains("สุดท้าย"))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.calendar_rsp.png"),
                        MutualFundResources.RSP_Schedule,
                        schedule_detail,
                        new string[] {
                            $"{MutualFundResources.RSP_Start} : {displayStart}",
                            $"{MutualFundResources.RSP_End} : {displayEnd}"},
                        datesuffix,
                        20,
                        0,
                        false,
                        null,
                        40,
                        40,
                        true));
                }
                else if (schedule.ScheduleType.ToUpper() == "W" || schedule.DayOfMonth.Contains("Last") || schedule.DayOfMonth.Contains("สุดท้าย"))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.calendar_rsp.png"),
                        MutualFundResources.RSP_Schedule,
                        schedule_detail,
                        new string[] {
                            $"{MutualFundResources.RSP_Start} : {displayStart}",
                            $"{MutualFundResources.RSP_End} : {displayEnd}"},
                        20,
                        WidthRequestIcon: 40,
                        HeightRequestIcon: 40,
                        circleIcon: true));
                }
                else if (schedule.ScheduleType.ToUpper() == "O")
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.calendar_rsp.png"),
                        MutualFundResources.RSP_Schedule,
                        schedule_detail,
                        new string[1],
                        20,
                        WidthRequestIcon: 40,
                        HeightRequestIcon: 40,
                        circleIcon: true));
                }
            }
            else if (schedule.TranCode == RSPTranCode.Switch)
            {
                // Same three shapes again for switches.
                if (schedule.ScheduleType == "M" && !schedule.DayOfMonth.Contains("Last") && !schedule.DayOfMonth.Contains("สุดท้าย"))
                {

                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.calendar_rsp.png"),
                        MutualFundResources.RSP_Schedule,
                        schedule_detail,
                        new string[] {
                            $"{MutualFundResources.RSP_Start} : {displayStart}",
                            $"{MutualFundResources.RSP_End} : {displayEnd}"},
                        datesuffix,
                        20,
                        0,
                        false,
                        null,
                        40,
                        40,
                        true));
                }
                else if (schedule.ScheduleType.ToUpper() == "W" || schedule.DayOfMonth.Contains("Last") || schedule.DayOfMonth.Contains("สุดท้าย"))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.calendar_rsp.png"),
                        MutualFundResources.RSP_Schedule,
                        schedule_detail,
                        new string[] {
                            $"{MutualFundResources.RSP_Start} : {displayStart}",
                            $"{MutualFundResources.RSP_End} : {displayEnd}"},
                        20,
                        WidthRequestIcon: 40,
                        HeightRequestIcon: 40,
                        circleIcon: true));
                }
                else if (schedule.ScheduleType.ToUpper() == "O")
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.calendar_rsp.png"),
                        MutualFundResources.RSP_Schedule,
                        schedule_detail,
                        new string[1],
                        20,
                        WidthRequestIcon: 40,
                        HeightRequestIcon: 40,
                        circleIcon: true));
                }
            }

            // Last row: the channel, after the normalization done above.
            MainLayout.Children.Add(new BrasaRex.Views.Custom.SYRORELConfirmView(
                ImageSource.FromResource("BrasaRex.Images.Common.ref_rsp.png"),
                MutualFundResources.RSP_channel,
                schedule.AddChannel,
                null,
                20,
                WidthRequestIcon: 40,
                HeightRequestIcon: 40,
                circleIcon: true));
        }
        /// <summary>
        /// Clears any waiting sign left on this page each time it becomes visible, including when
        /// navigation returns to it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Transfer-mode delete. The user confirms first, then the schedule is deleted on the
        /// server; success sends the delete message and pops the page.
        /// </summary>
        public async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                string header = schedule_msg_Display;
                // A null ScheduleType counts as 1 (transfer), as in the constructor.
                if (_transaction.ScheduleType.GetValueOrDefault(1) == 2)
                {
                    header = schedule_msg_bill_Display;
                }
                // DisplayAlert returns true only for the accept button; Cancel leaves the page
                // unchanged.
                var isConfirmed = await DisplayAlert(header, schedule_msg_DisplayMsg, schedule_msg_AConfirm, RegisterResources.CANCEL);
                if (isConfirmed)
                {
                    // The Task.Run is awaited, so an exception thrown inside it before the UI
                    // callback is queued reaches the catch below.
                    await Task.Run(async () =>
                    {

                        FullWaitingSign.ShowWaitingSign(this);

                        // ScheduleID is sent as a string.
                        var result = await connection.DeleteSchedulerReminder(_transaction.ScheduleID.ToString());

                        FullWaitingSign.RemoveWaitingSign(this);
                        // The result is handled on the main thread because it navigates and shows
                        // dialogs.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.Result)
                            {
                                // The original sender is used as the message sender, so any
                                // subscriber to "delete-schedule" is told the schedule is gone
                                // before this page pops.
                                MessagingCenter.Send<object>(sender, deletefordetailpage);
                                await Navigation.PopAsync();
                            }
                            else
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }

                        });
                    });
                }
            }
            catch (Exception ex)
            {
                // Removes the waiting sign shown inside the task before reporting the exception.
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Set only by the transfer constructor for the six P2P transaction types.
        /// </summary>
        public bool _isPromptPay
        {
            set;
            get;
        }
        public bool _isMobileAtATM
        {
            set;
            get;
        }
        public string toaccnoPromptPay
        {
            set;
            get;
        }
        /// <summary>
        /// Mode flags bound to the XAML buttons; each constructor sets them to opposite values.
        /// </summary>
        public bool ShowConfirmBtn { get; set; }
        public bool ShowBtn { get; set; }
        /// <summary>
        /// Result of the last removal prompt. Only SubsTR, Redeem and Switch show a prompt; for any
        /// other TranCode the value from an earlier click, false on first use, decides.
        /// </summary>
        public bool isRemove { get; set; }
        /// <summary>
        /// Fund-mode delete. It runs a request step that returns a reference, then a confirm step
        /// with that reference. An error at either step opens TransferUnsuccessPage in place of
        /// this page, and full success pops back.
        /// </summary>
        private async void RemoveBtn_Clicked(object sender, EventArgs e)
        {
            if (_schedule.TranCode == RSPTranCode.SubsTR)
            {
                isRemove = await DisplayAlert(MutualFundResources.RSP_Header_Sub_Remove, MutualFundResources.RSP_msg_Sub_Remove, StringResources.button_Yes_I_m_sure, StringResources.button_Cancel);
            }
            else if (_schedule.TranCode == RSPTranCode.Redeem)
            {
                isRemove = await DisplayAlert(MutualFundResources.RSP_Header_Red_Remove, MutualFundResources.RSP_msg_Red_Remove, StringResources.button_Yes_I_m_sure, StringResources.button_Cancel);
            }
            else if (_schedule.TranCode == RSPTranCode.Switch)
            {
                isRemove = await DisplayAlert(MutualFundResources.RSP_Header_switch_Remove, MutualFundResources.RSP_msg_Switch_Remove, StringResources.button_Yes_I_m_sure, StringResources.button_Cancel);
            }
            if (isRemove)
            {
                // The remove flow runs on a background thread; an exception thrown inside it
                // removes the waiting sign and shows the error dialog.
                try
                {
                    await Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        TransactionFundEntity tranfund = new TransactionFundEntity();
                        MutualFundInfoEntity fundEntity = new MutualFundInfoEntity();
                        // A null fund lookup shows a generic error on the main thread; the return
                        // ends only the background task.
                        fundEntity = await connection.GetFundInfoByFundCode(_schedule.FundCode);
                        if (fundEntity == null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await DisplayAlert(null, StringResources.error_message_unexpected, "OK");
                            });
                            return;
                        }
                        // Copies the schedule's identifiers and the account into the fund entity
                        // for the delete request; the account number is replaced by the schedule's
                        // withdraw account.
                        fundEntity.MFAccountNo = _schedule.MFAccountNo;
                        fundEntity.accEntity = _account;
                        fundEntity.accEntity.AccNo = _schedule.WithdrawAcct;
                        fundEntity.RSPRef = _schedule.RSPRefNo;
                        fundEntity.OwnerFlag = _schedule.OwnerFlag;
                        fundEntity.WithdrawBank = _schedule.WithdrawBank;
                        fundEntity.MainRSPRef = _schedule.MainRSPRef;
                        fundEntity.accEntity = _account;
                        // AmountType 1 is paired with Amount and 2 with Unit. Subscriptions always
                        // use 1, and redemptions and switches choose by RedeemSwitchType "B".
                        if (_schedule.TranCode == RSPTranCode.SubsTR)
                        {
                            fundEntity.AmountType = 1;
                            fundEntity.tranType = TransactionType.BuyFund;
                            amount = _schedule.Amount;
                        }
                        else if (_schedule.TranCode == RSPTranCode.Redeem)
                        {
                            fundEntity.tranType = TransactionType.SellFund;
                            if (_schedule.RedeemSwitchType == "B")
                            {
                                fundEntity.AmountType = 1;
                                amount = _schedule.Amount;
                            }
                            else
                            {
                                fundEntity.AmountType = 2;
                                amount = _schedule.Unit;
                            }
                        }
                        else if (_schedule.TranCode == RSPTranCode.Switch)
                        {
                            fundEntity.tranType = TransactionType.SwitchFund;
                            if (_schedule.RedeemSwitchType == "B")
                            {
                                fundEntity.AmountType = 1;
                                amount = _schedule.Amount;
                            }
                            else
                            {
                                fundEntity.AmountType = 2;
                                amount = _schedule.Unit;
                            }
                        }
                        // The target fund is filled from the To fields for every TranCode, not
                        // only for switches.
                        var mfInfoEntity = new MutualFundInfoEntity();
                        {
                            mfInfoEntity.FundCode = _schedule.ToFundCode;
                            mfInfoEntity.FundNameEN = _schedule.ToFundNameEN;
                            mfInfoEntity.FundNameTH = _schedule.ToFundNameTH;
                        }

                        // fundEntity is non-null here, because a null result from GetFundInfoByFundCode
                        // ends the task early above.
                        fundEntity.mutualFundInfoEntityTo = mfInfoEntity;
                        fundEntity.AddChannel = _schedule.AddChannel;
                        // Sent with RSPTranFunction.Delete and the recurrence from Schedule, so
                        // Schedule must be non-null or this throws inside the task.
                        var result = await connection.RequestRSPMutualFundTransaction(
                                fundEntity,
                                amount,
                                Schedule.RecurringType,
                                _schedule.StartDate,
                                _schedule.EndDate,
                                Schedule.MonthlyDate,
                                Schedule.WeeklyDate,
                                RSPTranFunction.Delete);

                        // The delete request returns a list of results; the entry with ResultID "RT"
                        // (compared case-insensitively) carries the JSON TransactionFundEntity. If no
                        // such entry exists, resultError is null and the next line throws; the
                        // handler's catch then shows the error dialog.
                        var resultError = result.Result.FirstOrDefault(rs => rs.ResultID.ToUpperInvariant().Equals("RT"));

                        // The RT entry's JSON is the transaction result whose RefNo and RSPRefNo
                        // feed the confirm step.
                        tranfund = JsonConvert.DeserializeObject<TransactionFundEntity>(resultError.ResultValue);

                        // Only AccNo, set to the fund account number, is filled for the failure
                        // page.
                        AccountEntity acc = new AccountEntity();
                        acc.AccNo = _schedule.MFAccountNo;
                        // On failure, an empty ErrorMessage is replaced by a generic message.
                        // RemovePage follows the push, so going back from the failure page skips
                        // this page.
                        if (tranfund.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                tranfund.ErrorMessage = tranfund.ErrorMessage.IsNullOrEmpty() ? StringResources.error_message_unexpected : tranfund.ErrorMessage;
                                await NavigationUtils.PushPageWithoutTabBar(this, new TransferUnsuccessPage(tranfund, acc, true));
                                Navigation.RemovePage(this);

                            });

                        }
                        else
                        {
                            // Second step: the delete is confirmed using RefNo and RSPRefNo from
                            // the first response, together with the risk-confirmation flags copied
                            // from the schedule.
                            RiskConfirmEntity rs = new RiskConfirmEntity();
                            rs.OwnerFlag = _schedule.OwnerFlag;
                            rs.WithdrawBank = _schedule.WithdrawBank;
                            rs.MainRSPRef = _schedule.MainRSPRef;
                            rs.HigherRiskConfirm = _schedule.HigherRiskConfirm;
                            rs.FxRiskConfirm = _schedule.FxRiskConfirm;
                            rs.AiRiskConfirm = _schedule.AiRiskConfirm;
                            rs.UnratedConfirm = _schedule.UnratedConfirm;
                            rs.DerivertConfirm = _schedule.DerivertConfirm;
                            TransactionFundEntity tranfunEntity = new TransactionFundEntity();
                            TransactionFundEntity cancelRes = await PrinoMex.Current.Connection.ConfirmRSPMutualFundTransaction(
                                                            PrinoMex.Current.CustomerProfile.CustomerID,
                                                            _schedule.MFAccountNo,
                                                            tranfund.RefNo,
                                                            RSPTranFunction.Delete,
                                                            _schedule.TranCode,
                                                            tranfund.RSPRefNo,
                                                            rs);
                            tranfunEntity = cancelRes;
                            Device.BeginInvokeOnMainThread(
                                async () =>
                                {
                                    // A failed confirmation replaces this page with the failure
                                    // page, just as in the first step; success only pops, and no
                                    // MessagingCenter message is sent here.
                                    if (tranfunEntity.IsError())
                                    {
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TransferUnsuccessPage(tranfunEntity, acc, true));
                                        Navigation.RemovePage(this);
                                    }
                                    else
                                    {
                                        await Navigation.PopAsync();
                                    }
                                });
                        }

                    });
                }
                catch (Exception ex)
                {
                    // Reached by exceptions from the awaited task, including a missing RT entry or
                    // a null Schedule.
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, ex);
                }
            }
        }

        /// <summary>
        /// Fund-mode edit. It loads the fund, runs CheckFragileAsync as a gate, fills the fund
        /// entity from the schedule and the customer's holdings, and then opens the edit page that
        /// matches TranCode. A false gate only removes the waiting sign.
        /// </summary>
        private async void EditBtn_Clicked(object sender, System.EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            MutualFundInfoEntity fundEntity = new MutualFundInfoEntity();
            MutualFundCutomerEntity fundCustomer = new MutualFundCutomerEntity();
            fundEntity = await connection.GetFundInfoByFundCode(_schedule.FundCode);
            // A null fund lookup stops the edit with a generic error.
            if (fundEntity == null)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await DisplayAlert(null, StringResources.error_message_unexpected, "OK");
                return;
            }
            if (await CheckFragileAsync(_schedule.MFAccountNo, _schedule.FundCode))
            {
                // Portfolio value and unit balance from this call are copied into the fund entity.
                fundCustomer = await connection.GetFundCustomerByAccNo(_schedule.FundCode, _schedule.MFAccountNo);
                if (_schedule.TranCode == RSPTranCode.SubsTR)
                {
                    fundEntity.tranType = TransactionType.BuyFund;
                }
                else if (_schedule.TranCode == RSPTranCode.Redeem)
                {
                    fundEntity.tranType = TransactionType.SellFund;
                }
                else if (_schedule.TranCode == RSPTranCode.Switch)
                {
                    fundEntity.tranType = TransactionType.SwitchFund;
                }
                fundEntity.OwnerFlag = _schedule.OwnerFlag;
                fundEntity.MFAccountNo = _schedule.MFAccountNo;
                fundEntity.RSPRef = _schedule.RSPRefNo;
                fundEntity.PortfolioVal = fundCustomer.PortfolioVal;
                fundEntity.UnitBAL = fundCustomer.UnitBAL;
                // Uses a clone of the listed account whose AccNo equals WithdrawAcct. If the list
                // or the match is null, the account already in mfInfo is kept; either way AccNo
                // and the nickname are overwritten next.
                mfInfo.accEntity = (await connection.ListAccountByCustIDNew(false, 1, 5)).Account?.FirstOrDefault(a => a.AccNo == _schedule.WithdrawAcct)?.Clone() ?? mfInfo.accEntity;
                mfInfo.accEntity.AccNo = _schedule.WithdrawAcct;
                mfInfo.accEntity.AccNickName = BrasaRex.Services.AccountUtils.GetDisplayAccountType(_schedule.WithdrawAcct);
                fundEntity.accEntity = mfInfo.accEntity;
                fundEntity.AddChannel = _schedule.AddChannel;

                if (_schedule.TranCode == RSPTranCode.SubsTR)
                {
                    var subsbynav = new MutualFundTransferPageCallback(fundEntity);
                    subsbynav.isUpdate = true;
                    // No amount is prefilled when Amount is 0 or less; otherwise it is formatted
                    // with two decimals, for example "500" becomes "500.00". decimal.Parse throws
                    // on non-numeric text.
                    string enteramount = decimal.Parse(_schedule.Amount) > 0 ? string.Format("{0:N2}", decimal.Parse(_schedule.Amount)) : null;
                    FullWaitingSign.ShowWaitingSign(this);
                    // The schedule and Schedule are passed so the transfer page can edit the
                    // existing schedule; its flags are set and UpdateDisplay is called before the
                    // push.
                    var subspage = new TransferPage(MutualFundResources.TitleTransfer_Subscribe, MutualFundResources.MFBack, fundEntity.accEntity, fundEntity, enteramount, subsbynav, TransferPage.TransferPageState.NewWealthEnterAmount, TransferPage.TransferPageState.SelectFromAccount, null, true, null, true, false, null, true, _schedule, Schedule);
                    subspage.FixedFromAccount = true;
                    subspage.IsRSPMutualFund = true;
                    subspage.isEditRSPMutualFund = true;
                    subspage.UpdateDisplay();
                    await Navigation.PushAsync(subspage);
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                else if (_schedule.TranCode == RSPTranCode.Redeem)
                {
                    // The AllOfUnits default is always overwritten here: "B" gives BathAmount and
                    // anything else gives UnitsAmount.
                    TypeMutualFundRedemptionBy type = TypeMutualFundRedemptionBy.AllOfUnits;
                    if (_schedule.RedeemSwitchType == "B")
                    {
                        type = TypeMutualFundRedemptionBy.BathAmount;
                    }
                    else
                    {
                        type = TypeMutualFundRedemptionBy.UnitsAmount;
                    }
                    MutualFundRedemptionByPageCallback autoRedemption = new MutualFundRedemptionByPageCallback(type, null, TransactionType.SellFund);
                    autoRedemption.isUpdate = true;
                    // AmountType is set only for "B" (1) or "U" (2); any other value keeps what
                    // the fund lookup returned.
                    if (_schedule.RedeemSwitchType == "B")
                    {
                        fundEntity.AmountType = 1;
                    }
                    else
                    if (_schedule.RedeemSwitchType == "U")
                    {
                        fundEntity.AmountType = 2;
                    }
                    fundEntity.tranType = TransactionType.SellFund;
                    MutualFundRedemptionBy redemptionByPage = new MutualFundRedemptionBy(fundEntity, _schedule, Schedule, true);
                    FullWaitingSign.RemoveWaitingSign(this);
                    await Navigation.PushAsync(redemptionByPage);
                }
                else if (_schedule.TranCode == RSPTranCode.Switch)
                {
                    // Unlike redemption, a RedeemSwitchType that is neither "B" nor "U" keeps
                    // AllOfUnits.
                    TypeMutualFundRedemptionBy type = TypeMutualFundRedemptionBy.AllOfUnits;
                    if (_schedule.RedeemSwitchType == "B")
                    {
                        type = TypeMutualFundRedemptionBy.BathAmount;
                    }
                    else if (_schedule.RedeemSwitchType == "U")
                    {
                        type = TypeMutualFundRedemptionBy.UnitsAmount;
                    }
                    MutualFundRedemptionByPageCallback autoRedemption = new MutualFundRedemptionByPageCallback(type, null, TransactionType.SwitchFund);
                    autoRedemption.isUpdate = true;
                    fundEntity.tranType = TransactionType.SwitchFund;

                    if (_schedule.RedeemSwitchType == "B")
                    {
                        fundEntity.AmountType = 1;
                    }
                    else
                    if (_schedule.RedeemSwitchType == "U")
                    {
                        fundEntity.AmountType = 2;
                    }
                    // The default target is the first fund in the list, replaced by the first one
                    // whose trimmed code differs case-insensitively from the source. For example,
                    // with [ABC, XYZ] and source "abc ", XYZ is chosen; a null source code keeps
                    // the first entry.
                    var allFundInfoList = await MutualFundExtension.GetMutualFundInfo();
                    if (allFundInfoList != null && allFundInfoList.Count > 0)
                    {
                        fundEntity.mutualFundInfoEntityAll = allFundInfoList;
                        fundEntity.mutualFundInfoEntityTo = allFundInfoList[0];
                        foreach (var tmp in allFundInfoList)
                        {
                            if (fundEntity.FundCode != null && tmp.FundCode != null &&
                                !fundEntity.FundCode.Trim().Equals(tmp.FundCode.Trim(), StringComparison.OrdinalIgnoreCase))
                            {
                                fundEntity.mutualFundInfoEntityTo = tmp;
                                break;
                            }
                        }
                    }
                    MutualFundRedemptionBy redemptionByPage = new MutualFundRedemptionBy(fundEntity, _schedule, Schedule, true);
                    FullWaitingSign.RemoveWaitingSign(this);
                    await Navigation.PushAsync(redemptionByPage);
                }
            }
            else
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Decides whether editing may go on. Redemptions always pass. Other codes pass when the
        /// rule check succeeds and either AccountKnowType is empty or the notice dialog returns
        /// false; a failed check shows its error and returns false.
        /// </summary>
        private async Task<bool> CheckFragileAsync(string MFAccount, string FundCode)
        {
            bool checkFragile = false;
            MutualFundRuleEntity rulefund = new MutualFundRuleEntity();
            // Every non-redemption check uses TransCode "1", the fund account and the fund code.
            ParamMutualFundRule paramMutualFundRule = new ParamMutualFundRule()
            {
                AccountNo = MFAccount,
                TransCode = "1",
                FundCode = FundCode,
            };

            if (_schedule.TranCode != RSPTranCode.Redeem)
            {

                // StartNew with an async lambda returns a Task<Task>. The first await yields the
                // inner task, and awaiting t waits for it, so rulefund is assigned before it is
                // read.
                var t = await Task.Factory.StartNew(async () =>
                {
                    rulefund = await BrasaRex.SAL.PrinoMex.Current.Connection.CheckAccountAndFundRule(paramMutualFundRule);
                });
                await t;

                if (!rulefund.IsError())
                {
                    checkFragile = true;
                    // A non-empty AccountKnowType shows the notice with "<BR>" turned into line
                    // breaks. A true result from that dialog blocks the edit.
                    if (!string.IsNullOrEmpty(rulefund.AccountKnowType))
                    {
                        var Message = MutualFundResources.Fragile.Replace("<BR>", System.Environment.NewLine);
                        bool result = await BrasaRex.Services.CustomActionAlert.DisplayAlert(null,
                            Message,
                            StringResources.button_ok);
                        if (result)
                        {
                            checkFragile = false;
                        }
                    }
                }
                else
                {
                    await DisplayAlert(null, rulefund.ErrorMessage, "OK");
                }
            }
            else
            {
                // Redemptions skip the rule service entirely.
                checkFragile = true;
            }
            return checkFragile;
        }
    }
}
