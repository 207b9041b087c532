/*
 * Builds a confirmation page for a cooperative (COOP) loan, loan payment, deposit or withdrawal,
 * and submits it once the user confirms. The constructor picks icons and display names from the
 * transaction type and the UI language, then stacks rows for the accounts, reference fields,
 * amount, fee, reference number, date, schedule and memo. ConfirmButton_Clicked calls ConfirmCoop
 * off the UI thread and reads ConfirmFlow from the response. When ConfirmFlow is -1, the matching
 * TransactionUtil execute call runs at once with an empty password. Otherwise an OTP page opens,
 * and the nested MyOTPCallback runs the same dispatch with the entered OTP.
 */
using BrasaRex.DTO;
using BrasaRex.Exceptions;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.COOP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoopTransferConfirmPage : ContentPage
    {
        /// <summary>
        /// Kept from the constructor so the button handler and the OTP callback can branch on
        /// TransactionType.
        /// </summary>
        private TransactionEntity _transaction;
        private bool _isFavorite;
        /// <summary>
        /// The two icons are chosen once in the constructor and reused for the confirm rows, the
        /// direct execute calls and the OTP callback.
        /// </summary>
        private ImageSource displayToAccountImage;
        private ImageSource displayFromAccountImage;
        private AccountEntity _fromAccount;
        /// <summary>
        /// The initializer is always overwritten in the constructor, so this ends up either the
        /// biller passed as toAccount or null.
        /// </summary>
        private BillerEntity _biller { get; set; } = new BillerEntity();

        /// <summary>
        /// toAccount is typed object because it may be an AccountEntity (loan, withdraw) or a
        /// BillerEntity (payment, deposit); every view is added in this constructor, in display
        /// order.
        /// </summary>
        public CoopTransferConfirmPage(TransactionEntity transaction, AccountEntity fromAccount, object toAccount, bool isFavorite = false)
        {
            _transaction = transaction;
            _isFavorite = isFavorite;
            _fromAccount = fromAccount;
            bool isCoopLoan = false;
            // Only a BillerEntity destination supplies custom reference titles and a biller icon;
            // anything else clears _biller so later null checks fall back to defaults.
            if (toAccount is BillerEntity)
            {
                _biller = toAccount as BillerEntity;
            }
            else
            {
                _biller = null;
            }

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Loans and withdrawals move money out of the cooperative, so the source shows the
            // cooperative's logo and the destination a bank account icon; isCoopLoan also drives
            // the name lookup below for all three.
            if (_transaction.TransactionType == TransactionType.COOPOrdinaryLoan
                || _transaction.TransactionType == TransactionType.COOPEmergencyLoan
                || _transaction.TransactionType == TransactionType.COOPWithdraw)
            {

                displayFromAccountImage = fromAccount.DisplayBillerLogoInPreview;
                displayToAccountImage = AccountUtils.GetCircleAccountImage(toAccount as AccountEntity);
                isCoopLoan = true;

            }
            else if (_transaction.TransactionType == TransactionType.COOPLoanPayment
                || _transaction.TransactionType == TransactionType.COOPDeposit
                || _transaction.TransactionType == TransactionType.COOPOrdinaryLoanPayment)
            {
                displayFromAccountImage = AccountUtils.GetCircleAccountImage(fromAccount);
                displayToAccountImage = ImageSource.FromResource("BrasaRex.Images.Coop.Coop_account_iconX3.png");

                if (_biller != null && _biller.ImageSource != null)
                {
                    displayToAccountImage = _biller.ImageSource;
                }
            }

            string displayFromAccountName;
            string displayToAccountName;
            // Thai is checked first, then any non-Thai loan or withdrawal, then English, and any
            // other language takes the Thai-first path. In each pair the second name is the
            // default handed to GetValueOrDefault, with an empty string as the last default.
            if (PrinoMex.Current.Language == "th")
            {
                if (isCoopLoan)
                {
                    // For loans and withdrawals the source name comes from the biller name fields
                    // rather than the from-account name.
                    displayFromAccountName = transaction.BillerNameThai.GetValueOrDefault(transaction.BillerNameEng.GetValueOrDefault(""));
                    displayToAccountName = transaction.ToAccNameTH.GetValueOrDefault(transaction.ToAccNameEN.GetValueOrDefault(""));

                }
                else
                {
                    displayFromAccountName = transaction.FrAccNameTH.GetValueOrDefault(transaction.FrAccNameEN.GetValueOrDefault(""));
                    displayToAccountName = transaction.ToAccNameTH.GetValueOrDefault(transaction.ToAccNameEN.GetValueOrDefault(""));
                }

            }
            else if (isCoopLoan)
            {
                displayFromAccountName = transaction.BillerNameEng.GetValueOrDefault(transaction.BillerNameThai.GetValueOrDefault(""));
                displayToAccountName = transaction.ToAccNameEN.GetValueOrDefault(transaction.ToAccNameTH.GetValueOrDefault(""));

            }
            else if (PrinoMex.Current.Language == "en")
            {
                displayFromAccountName = transaction.FrAccNameEN.GetValueOrDefault(transaction.FrAccNameEN.GetValueOrDefault(""));
                displayToAccountName = transaction.ToAccNameEN.GetValueOrDefault(transaction.ToAccNameEN.GetValueOrDefault(""));
            }
            else
            {
                displayFromAccountName = transaction.FrAccNameTH.GetValueOrDefault(transaction.FrAccNameEN.GetValueOrDefault(""));
                displayToAccountName = transaction.ToAccNameTH.GetValueOrDefault(transaction.ToAccNameEN.GetValueOrDefault(""));
            }

            // If neither language yields a name, the account type label is shown instead; for a
            // biller destination the `as` cast passes null here.
            if (displayFromAccountName.IsNullOrEmpty())
            {
                displayFromAccountName = AccountUtils.GetDisplayAccountType(fromAccount);
            }

            if (displayToAccountName.IsNullOrEmpty())
            {
                displayToAccountName = AccountUtils.GetDisplayAccountType(toAccount as AccountEntity);
            }

            // N2 gives two decimals with group separators, e.g. 1234.5 becomes "1,234.50 THB"
            // under a culture that groups with commas.
            string amount = string.Format("{0:N2}", transaction.Amount) + " THB";
            Color? feeContentColor = null;
            var feeText = new System.Collections.Generic.List<string>();
            // A fee line is added whenever a fee is present, even zero. The pattern's {amount} and
            // {currency} are replaced, so a fee of 10 gives "+" followed by the pattern filled
            // with "10.00" and the THB label. Only a fee above zero turns the text red.
            if (transaction.TransferFee != null)
            {
                feeText.Add($"+{TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format("{0:N2}", transaction.TransferFee)).Replace("{currency}", TransferResources.transfer_thb)}");
                if (transaction.TransferFee > 0)
                    feeContentColor = (Color)Application.Current.Resources["StrawberryColor"];
            }

            // Date
            string transactionDateText;
            if (transaction.TranDateTime != null)
                transactionDateText = transaction.TranDateTime.Value.ToDateTimeStringFormat();
            else
                transactionDateText = "-";

            // Recurring
            string scheduleText;
            // Immediate or unscheduled transfers get no schedule row, since scheduleText stays
            // null and the row is skipped below.
            if (transaction.RecurringType == RecurringType.Now || transaction.RecurringType == RecurringType.None)
                scheduleText = null;
            else if (transaction.RecurringType == RecurringType.OneTimeSchedule)
            {
                scheduleText = TransferResources.schedule_recurring_one_time;
                if (transaction.StartDate != null)
                    scheduleText = scheduleText + ", " + transaction.StartDate.Value.ToDateStringFormat();
            }
            else
            {
                // Recurring types without a resource string fall back to the enum name. With a
                // start and end date this yields e.g. the daily label, then ", start - end".
                if (transaction.RecurringType == RecurringType.Daily)
                    scheduleText = TransferResources.schedule_recurring_daily;
                else if (transaction.RecurringType == RecurringType.Weekly)
                    scheduleText = TransferResources.schedule_recurring_weekly;
                else if (transaction.RecurringType == RecurringType.Monthly)
                    scheduleText = TransferResources.schedule_recurring_monthly;
                else
                    scheduleText = transaction.RecurringType.ToString();

                // An end date is appended only when a start date exists, so a range never appears
                // without its start.
                if (transaction.StartDate != null)
                {
                    scheduleText = scheduleText + ", " + transaction.StartDate.Value.ToDateStringFormat();
                    if (transaction.EndDate != null)
                        scheduleText = scheduleText + " - " + transaction.EndDate.Value.ToDateStringFormat();
                }
            }

            // To Account
            string toAccountNumberText;
            // IsEntryNo selects between the masked and the plain account number. The second
            // argument is true only when the number is exactly 15 characters; a null number counts
            // as length 0.
            if (!PrinoMex.Current.IsEntryNo)
                toAccountNumberText = AccountUtils.GetTypeMaskAccount(transaction.ToAccNo, (transaction.ToAccNo.GetValueOrDefault("").Length == 15));
            else
                toAccountNumberText = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo, (transaction.ToAccNo.GetValueOrDefault("").Length == 15));


            var fromlabel = TransferResources.confirm_label_from;
            var fromView = new SYRORELConfirmView(displayFromAccountImage, fromlabel, displayFromAccountName, new string[] { AccountUtils.GetTypeMaskAccount(transaction.FrAccNo) });
            string toLabel = TransferResources.confirm_label_to;

            var toView = new SYRORELConfirmView(displayToAccountImage, toLabel, displayToAccountName, new string[] { toAccountNumberText });

            // The from and to rows are wrapped in one arrow view, so this pair always heads the
            // layout.
            MainLayout.Children.Add(new SYRORELConfirmArrow(fromView, toView, 0, 15));

            // Reference rows go between the account pair and the amount, so this call must stay
            // between those Add calls to keep that order.
            DisplayCoopRefNo(transaction);

            string _amount = TransferResources.confirm_label_amount;
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), _amount, amount, feeText.ToArray(), 15, 0, false, feeContentColor));
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.confirm_label_refno, transaction.RefNo, null, 15, 0, false));
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.confirm_label_transaction_date, transactionDateText, null, 15, 0, false));
            if (scheduleText != null)
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfSchedule.png"), TransferResources.confirm_label_schedule, scheduleText, null, 15, 0, false));
            if (!string.IsNullOrEmpty(transaction.Memo))
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), TransferResources.confirm_label_note, transaction.Memo, null, 15, 0, false));
        }

        /// <summary>
        /// The IsEnabled check and the disable that follows stop a second tap from sending a second
        /// ConfirmCoop while the first is pending.
        /// </summary>
        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {

            if (!ConfirmButton.IsEnabled)
                return;

            PrinoMex.Current.IsHistory = false;
            ConfirmButton.IsEnabled = false;

            // The network call runs on a pool thread. Dialogs, navigation and re-enabling the
            // button are sent back through Device.BeginInvokeOnMainThread.
            Task.Run(async () =>
            {

                FullWaitingSign.ShowWaitingSign(this);
                TransactionEntity response = await PrinoMex.Current.Connection.ConfirmCoop();
                FullWaitingSign.RemoveWaitingSign(this);

                // On error the button is enabled again after the dialog closes, so the user can
                // retry from this page.
                if (response.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.ShowErrorDialog(response);
                        ConfirmButton.IsEnabled = true;
                    });
                    return;
                }
                // Built before the branch but only handed on in the OTP path, where it carries
                // this page's transaction, icons and biller to the OTP page.
                var myconfirmCallback = new MyOTPCallback(_transaction, displayFromAccountImage, displayToAccountImage, _biller);
                // A ConfirmFlow of -1 means the server needs no OTP, so the matching execute call
                // runs with an empty password. The two loan-payment types share the same call.
                if (response.ConfirmFlow == -1)
                {
                    if (_transaction.TransactionType == TransactionType.COOPOrdinaryLoan
                        || _transaction.TransactionType == TransactionType.COOPEmergencyLoan)
                    {
                        await TransactionUtil.ExecuteCoopLoanTranfer(this, "", displayFromAccountImage, displayToAccountImage);
                    }
                    else if (_transaction.TransactionType == TransactionType.COOPLoanPayment)
                    {
                        await TransactionUtil.ExecuteCoopLoanPayment(this, null, "", _biller: _biller, _transaction: _transaction, _isFavorite: false, fromAccountImageSource: displayFromAccountImage, toAccountImageSource: displayToAccountImage);
                    }
                    else if (_transaction.TransactionType == TransactionType.COOPOrdinaryLoanPayment)
                    {
                        await TransactionUtil.ExecuteCoopLoanPayment(this, null, "", _biller: _biller, _transaction: _transaction, _isFavorite: false, fromAccountImageSource: displayFromAccountImage, toAccountImageSource: displayToAccountImage);
                    }
                    else if (_transaction.TransactionType == TransactionType.COOPDeposit)
                    {
                        await TransactionUtil.ExecuteCoopDeposit(this, null, "", _biller: _biller, _transaction: _transaction, _isFavorite: false, fromAccountImageSource: displayFromAccountImage, toAccountImageSource: displayToAccountImage);
                    }
                    else if (_transaction.TransactionType == TransactionType.COOPWithdraw)
                    {
                        await TransactionUtil.ExecuteCoopWithdrawTranfer(this, "", displayFromAccountImage, displayToAccountImage);
                    }

                }
                else // send to confirm OTP
                {
                    // The header is set twice; the PIN text and PIN box type are what reach the
                    // OTP page, along with the server's OTPRef.
                    var headerText = StringResources.OTPPage_header_page;
                    SyrorelOTPBox.OTPFlow boxType = SyrorelOTPBox.OTPFlow.PIN;
                    headerText = StringResources.OTPBox_Pin;


                    var otpPage = new Common.ConfirmOTPNewPage(StringResources.button_back, headerText, response.OTPRef, myconfirmCallback, boxType);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The button is enabled again only after the OTP page is pushed, so coming
                        // back to this page allows another confirm.
                        await NavigationUtils.PushPageWithTabBar(this, otpPage);
                        ConfirmButton.IsEnabled = true;
                    });
                }
            });
        }

        /// <summary>
        /// Adds one row for each non-empty Ref1, Ref2 and Ref3, in that order. Titles default to
        /// the AddRefCoopPage texts and are replaced by the biller's text for the current language
        /// when a biller exists. Only the Ref1 row carries an icon.
        /// </summary>
        private void DisplayCoopRefNo(TransactionEntity transaction)
        {
            if (!transaction.Ref1.IsNullOrEmpty())
            {
                var ref1Title = AddRefCoopPage.Ref1Text;
                if (_biller != null)
                {
                    ref1Title = _biller.GetRef1Text(PrinoMex.Current.Language);
                }

                // Only the image's Source is passed to the row, so the Margin set on this Image
                // below does not reach the added view.
                var transfer_confref = new Image { Source = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png") };

                var ConfirmView1 = new SYRORELConfirmView(transfer_confref.Source, ref1Title, transaction.Ref1, null, 15, 0, false);

                transfer_confref.Margin = new Thickness(0, 5, 0, 0);

                MainLayout.Children.Add(ConfirmView1);
            }


            if (!transaction.Ref2.IsNullOrEmpty())
            {
                var ref2Title = AddRefCoopPage.Ref2Text;
                if (_biller != null)
                {
                    ref2Title = _biller.GetRef2Text(PrinoMex.Current.Language);
                }

                var ConfirmView1 = new SYRORELConfirmView(null, ref2Title, transaction.Ref2, null, 15, 0, false);

                MainLayout.Children.Add(ConfirmView1);
            }

            if (!transaction.Ref3.IsNullOrEmpty())
            {
                var ref3Title = AddRefCoopPage.Ref3Text;
                if (_biller != null)
                {
                    ref3Title = _biller.GetRef3Text(PrinoMex.Current.Language);
                }

                var ConfirmView1 = new SYRORELConfirmView(null, ref3Title, transaction.Ref3, null, 15, 0, false);

                MainLayout.Children.Add(ConfirmView1);
            }


        }

        /// <summary>
        /// Receives the OTP page's back and confirm events and replays the confirm page's dispatch
        /// by transaction type, this time with the OTP reference and password. It keeps its own
        /// copies of the transaction, icons and biller because it is used from the OTP page.
        /// </summary>
        private class MyOTPCallback : Common.ConfirmOTPCallbackNew
        {
            private TransactionEntity _transaction;
            private ImageSource _toAccountImageSource;
            private ImageSource _fromAccountImageSource;
            private BillerEntity _biller = new BillerEntity();

            private bool result;

            public MyOTPCallback(TransactionEntity transaction, ImageSource fromAccountImageSource, ImageSource toAccountImageSource, BillerEntity biller = null)
            {
                _biller = biller;

                _transaction = transaction;
                _fromAccountImageSource = fromAccountImageSource;
                _toAccountImageSource = toAccountImageSource;
            }

            /// <summary>
            /// Back just pops the OTP page, returning to the confirm page, whose button was enabled
            /// again after the push.
            /// </summary>
            public override void OnBackNaviagePage(Common.ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Only the deposit branch stores its outcome in result; the other execute calls are
            /// awaited without it. When result is false the OTP entry is cleared so the user can
            /// type a new code, and the same value is returned to the OTP page.
            /// </summary>
            public async override Task<bool> OnConfirmOTP(Common.ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {

                if (_transaction.TransactionType == TransactionType.COOPOrdinaryLoan
                        || _transaction.TransactionType == TransactionType.COOPEmergencyLoan)
                {
                    await TransactionUtil.ExecuteCoopLoanTranfer(page, otpPasword, _fromAccountImageSource, _toAccountImageSource);
                }
                else if (_transaction.TransactionType == TransactionType.COOPLoanPayment)
                {
                    await TransactionUtil.ExecuteCoopLoanPayment(page, otpReferenceNo, otpPasword, _biller: _biller, _transaction: _transaction, _isFavorite: false, fromAccountImageSource: _fromAccountImageSource, toAccountImageSource: _toAccountImageSource);
                }
                else if (_transaction.TransactionType == TransactionType.COOPOrdinaryLoanPayment)
                {
                    await TransactionUtil.ExecuteCoopLoanPayment(page, otpReferenceNo, otpPasword, _biller: _biller, _transaction: _transaction, _isFavorite: false, fromAccountImageSource: _fromAccountImageSource, toAccountImageSource: _toAccountImageSource);
                }
                else if (_transaction.TransactionType == TransactionType.COOPDeposit)
                {
                    result = await TransactionUtil.ExecuteCoopDeposit(page, otpReferenceNo, otpPasword, _biller: _biller, _transaction: _transaction, _isFavorite: false, fromAccountImageSource: _fromAccountImageSource, toAccountImageSource: _toAccountImageSource);
                }
                else if (_transaction.TransactionType == TransactionType.COOPWithdraw)
                {
                    await TransactionUtil.ExecuteCoopWithdrawTranfer(page, otpPasword, _fromAccountImageSource, _toAccountImageSource);
                }

                if (!result)
                {
                    page.ClearOTP();
                }
                return result;

            }
        }
    }
}
