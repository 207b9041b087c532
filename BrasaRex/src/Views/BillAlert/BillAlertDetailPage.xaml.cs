/*
 * Builds a read-only detail page for one bill alert transaction. The constructor formats the
 * transaction's names, amounts, dates, schedule and fees, appends a fixed sequence of
 * SYRORELConfirmView rows to MainLayout, and finally binds the page to itself so ImageStatus
 * drives the status picture. When the transaction carries no source account number, the
 * constructor blocks on GetMainAccountTurning, which picks a primary non-FCD account from an
 * account inquiry. The back button returns to the overview page in push-payment mode and otherwise
 * pops the navigation stack.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.BillAlert
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillAlertDetailPage : ContentPage
    {
        TransactionEntity _transaction;
        BillerEntity _biller;
        bool _isFavorite = false;
        bool? _consentEDonation;

        AccountEntity _fromAccount;
        ImageSource displayToAccountImages;
        ImageSource displayToAccountImage;
        ImageSource displayToAccountImageForResult;
        ImageSource displayFromAccountImage;
        /// <summary>
        /// Filled only when the transaction has no FrAccNo; it then supplies the source account
        /// number and name shown in the first row.
        /// </summary>
        AccountEntity mainAccount;

        /// <summary>
        /// Backing store for ImageStatus; writes should go through ImageStatus so the change
        /// notification fires.
        /// </summary>
        private ImageSource _imageStatus { get; set; }
        public ImageSource ImageStatus
        {
            get { return _imageStatus; }
            set
            {
                _imageStatus = value;
                // Raises the change notification so a bound image refreshes; the value set in the
                // constructor is read when BindingContext is assigned at its end.
                OnPropertyChanged(nameof(ImageStatus));
            }
        }

        /// <summary>
        /// transaction must not be null, because its status is read before anything else.
        /// </summary>
        public BillAlertDetailPage(TransactionEntity transaction, AccountEntity fromAccount, object b, bool isFavorite, bool? consentEDonation = null)
        {
            // Fee thresholds for the warning label near the end of the constructor. A fee of 500
            // or more shows the 500 note, 50 up to 499.99 shows the 50 note, and a lower fee shows
            // no note; a fee of 120 shows the 50 note.
            int txn = 500;
            int txt = 50;
            _transaction = transaction;
            _isFavorite = isFavorite;
            _consentEDonation = consentEDonation;
            _fromAccount = fromAccount;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Every status other than Success, including Cancelled and Expire, gets the
            // unsuccessful picture.
            if (transaction.BillAlertStatus == BillAlertStatus.Success)
            {
                ImageStatus = ImageSource.FromResource("BrasaRex.Images.Common.displayBigCheckGreen.png");
            }
            else
            {
                ImageStatus = ImageSource.FromResource("BrasaRex.Images.Common.displayBigUnSusscess.png");
            }

            ImageSource shopImage = null;
            // A non-blank URL that is not a valid absolute URI makes the Uri constructor throw,
            // which aborts page construction.
            if (_transaction != null && !string.IsNullOrWhiteSpace(_transaction.ShopImageUrl))
            {
                shopImage = new UriImageSource
                {
                    Uri = new Uri(_transaction.ShopImageUrl),
                    CachingEnabled = true,
                };
            }

            string fromAccountName = string.Empty;
            string toAccountName = null;

            // Only the exact code "th" selects Thai names; every other language uses the English
            // ones.
            if (PrinoMex.Current.Language == "th")
            {
                //FROM
                fromAccountName = transaction.FrAccNameTH;
                //TO
                toAccountName = transaction.ToAccNameTH;
            }
            else
            {
                //FROM
                fromAccountName = transaction.FrAccNameEN;
                //TO
                toAccountName = transaction.ToAccNameEN;
            }


            // Stays "0" with no currency suffix when RequestAmount is null.
            string requestedAmount = "0";
            // N2 follows the current culture, so an Amount of 1234.5 shows as "1,234.50 THB" under
            // an English culture.
            string paidAmount = string.Format("{0:N2}", transaction.Amount) + " THB";
            Color? paidAmountColor = null;

            List<string> paidAmountDescriptions = new List<string>();

            //fees
            if (transaction.TransferFee != null)
            {
                // The fee line is added for any non-null fee, even zero. A fee of 25 fills
                // {amount} with "25.00" and {currency} with the THB resource text, prefixed with
                // "+".
                paidAmountDescriptions.Add("+" + TransferResources.confirm_service_fee_pattern
                    .Replace("{amount}", string.Format("{0:N2}", transaction.TransferFee))
                    .Replace("{currency}", TransferResources.transfer_thb));

                // Only a positive fee colours the paid amount; a zero fee keeps the row's default
                // colour.
                if (transaction.TransferFee > 0) paidAmountColor = (Color)Application.Current.Resources["StrawberryColor"];
            }

            if (transaction.RequestAmount != null)
            {
                requestedAmount = string.Format("{0:N2}", transaction.RequestAmount) + " THB";
            }

            string transactionDate = null;
            if (transaction.TranDateTime != null)
            {
                transactionDate = transaction.TranDateTime.Value.ToDateTimeStringFormat();
            }
            else
            {
                transactionDate = "-";
            }

            string dueDate = null;
            if (transaction.DueDate != null)
            {
                dueDate = transaction.DueDate.Value.ToDateTimeStringFormat();
            }

            string scheduledInformation = null;
            // SCHEDULE and Now produce no schedule text. OneTimeSchedule gives the one-time label
            // plus the start date. Daily, Weekly and Monthly give their label, and any other type
            // falls back to the enum name; these recurring types then add the start date and an
            // optional end date.
            if (transaction.RecurringType == RecurringType.SCHEDULE || transaction.RecurringType == RecurringType.Now)
            {
                scheduledInformation = null;//Now
            }
            else if (transaction.RecurringType == RecurringType.OneTimeSchedule)
            {
                scheduledInformation = TransferResources.schedule_recurring_one_time;
                if (transaction.StartDate != null)
                {
                    scheduledInformation += ", " + transaction.StartDate.Value.ToDateStringFormat();
                }
            }
            else
            {
                if (transaction.RecurringType == RecurringType.Daily)
                {
                    scheduledInformation = TransferResources.schedule_recurring_daily;
                }
                else if (transaction.RecurringType == RecurringType.Weekly)
                {
                    scheduledInformation = TransferResources.schedule_recurring_weekly;
                }
                else if (transaction.RecurringType == RecurringType.Monthly)
                {
                    scheduledInformation = TransferResources.schedule_recurring_monthly;
                }
                else
                {
                    scheduledInformation = transaction.RecurringType.ToString();
                }

                if (transaction.StartDate != null)
                {
                    scheduledInformation += ", " + transaction.StartDate.Value.ToDateStringFormat();
                    // The end date is appended only when a start date exists, giving a form such
                    // as "Monthly, start - end".
                    if (transaction.EndDate != null)
                    {
                        scheduledInformation += " - " + transaction.EndDate.Value.ToDateStringFormat();
                    }
                }
            }

            string fromAccountNumber = transaction.FrAccNo;
            if (transaction.FrAccNo.IsNullOrEmptyOrWhiteSpace())
            {
                // Blocks on the async lookup with Result, so the constructor waits for the account
                // inquiry before building any view. An empty but non-error list yields a blank
                // AccountEntity.
                var task = Task.Run(() => GetMainAccountTurning());
                // Any exception thrown by the lookup surfaces here wrapped in an
                // AggregateException and aborts construction.
                this.mainAccount = task.Result;
                // When the inquiry reports an error, the method returns a new AccountEntity, so
                // the number and name here are whatever defaults that type has. The name also
                // replaces the language-specific name chosen earlier.
                fromAccountNumber = this.mainAccount.AccNo;
                fromAccountName = this.mainAccount.AccName;
            }

            // The icon always comes from the fromAccount argument, even when the number and name
            // came from the looked-up main account.
            displayFromAccountImage = AccountUtils.GetCircleAccountImage(fromAccount);
            var transfer_shopsmall = ImageSource.FromResource("BrasaRex.Images.Common.shopSmall.png");
            var confirmView1 = new SYRORELConfirmView(displayFromAccountImage, TransferResources.confirm_label_from, fromAccountName, new string[] { AccountUtils.GetTypeMaskAccount(fromAccountNumber) }, 0, 0);

            // The destination row shows the small shop icon together with the remote shop image,
            // which may be null.
            var confirmView = new SYRORELConfirmView(transfer_shopsmall, shopImage, TransferResources.confirm_label_to, toAccountName, new string[] { AccountUtils.GetTypeMaskAccount(transaction.ToAccNo) }, 15, 0, true);

            // The arrow pairing the source and destination rows is added first, so it heads the
            // layout.
            MainLayout.Children.Add(new SYRORELConfirmArrow(confirmView1, confirmView));

            if (!string.IsNullOrEmpty(transaction.Ref1))
            {
                // Only Ref1 carries an icon, so any Ref2 and Ref3 rows read as continuations of
                // the same group.
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), MakeAPayResources.map_ref1, transaction.Ref1));
            }
            if (!string.IsNullOrEmpty(transaction.Ref2))
            {
                MainLayout.Children.Add(new SYRORELConfirmView(null, MakeAPayResources.map_ref2, transaction.Ref2));
            }
            if (!string.IsNullOrEmpty(transaction.Ref3))
            {
                MainLayout.Children.Add(new SYRORELConfirmView(null, MakeAPayResources.map_ref3, transaction.Ref3));
            }
            // The billed-amount row is always shown, using "0" when no requested amount exists.
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount_billed, requestedAmount));

            MainLayout.Children.Add(new SYRORELConfirmView(null, TransferResources.history_detail_amount_paided, paidAmount, paidAmountDescriptions.ToArray(), 15, 0, false, paidAmountColor));
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(transaction.RTPReferenceID))
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.history_detail_bill_alert_rtp_ref_no, transaction.RTPReferenceID));

            // RefNo gets the reference icon only when no RTP reference row was added just above,
            // so the icon appears once on the first reference row.
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(transaction.RefNo))
                MainLayout.Children.Add(new SYRORELConfirmView(ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(transaction.RTPReferenceID) ? ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png") : null, TransferResources.history_detail_ref_no, transaction.RefNo));

            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete, transactionDate));
            if (!String.IsNullOrEmpty(transaction.Memo)) MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), TransferResources.confirm_label_note, transaction.Memo));

            // Status rows exist only for Success, Cancelled and Expire, and the last two share the
            // expire icon; any other status adds no status row.
            if (transaction.BillAlertStatus == DTO.BillAlertStatus.Success)
            {
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.statusSuccess.png"), TransferResources.history_detail_status, TransferResources.history_page_status_success));
            }
            if (transaction.BillAlertStatus == DTO.BillAlertStatus.Cancelled)
            {
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.statusExpire.png"), TransferResources.history_detail_status, TransferResources.history_page_status_cancelled));
            }
            if (transaction.BillAlertStatus == DTO.BillAlertStatus.Expire)
            {
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.statusExpire.png"), TransferResources.history_detail_status, TransferResources.history_page_status_expire));
            }
            if (transaction.TransferFee != null)
            {
                if (transaction.TransferFee >= txn)
                {
                    MainLayout.Children.Add(new Label
                    {
                        Text = TransferResources.confirm_service_fee_notes_500,
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                        Margin = new Thickness(20, 20)
                    });
                }
                else if (transaction.TransferFee >= txt)
                {
                    MainLayout.Children.Add(new Label
                    {
                        Text = TransferResources.confirm_service_fee_notes_50,
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                        Margin = new Thickness(20, 20)
                    });
                }
            }
            // Assigned after all rows are built so the XAML bindings, including ImageStatus,
            // resolve against this page.
            BindingContext = this;
        }



        /// <summary>
        /// Passes 20 and true to the account inquiry. On an error result it returns a new blank
        /// entity. Otherwise it drops FCD accounts and prefers the one marked PrimaryAcc, falling
        /// back to the first remaining account and then to a new entity, so the result is never
        /// null.
        /// </summary>
        async Task<AccountEntity> GetMainAccountTurning()
        {
            var outStandingLoanAccounts = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(20, true);
            var accountEntity = new AccountEntity();
            if (!outStandingLoanAccounts.IsError())
            {
                if (outStandingLoanAccounts == null) outStandingLoanAccounts = new AccountList();
                if (outStandingLoanAccounts.Account == null) outStandingLoanAccounts.Account = new List<AccountEntity>();
                // Removing FCD accounts before the search means a primary FCD account is never
                // chosen. From [FCD primary, A, B] with no other primary, A is returned.
                outStandingLoanAccounts.Account.RemoveAll(c => c.IsFCD == true);
                accountEntity = outStandingLoanAccounts.Account.Find(item => item.PrimaryAcc == true);
                if (accountEntity == null)
                    accountEntity = outStandingLoanAccounts.Account.FirstOrDefault() ?? new AccountEntity();
            }
            return accountEntity;
        }

        protected override bool OnBackButtonPressed()
        {
            // Defers entirely to the platform's default back handling.
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// This is an async void event handler, so an exception from PopAsync is not returned to
        /// any caller and surfaces on the UI synchronization context.
        /// </summary>
        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            if (PrinoMex.Current.IsPushPaymentMode)
            {
                // In push-payment mode this goes to the overview page instead of popping this
                // page.
                NavigationUtils.GoToOverviewPage();
            }
            else
            {
                await Navigation.PopAsync();
            }
        }
    }
}
