/*
 * Builds a read-only detail page for a single payment transaction, with every entry created in
 * code in the constructor rather than bound from XAML. The constructor reads the transaction and
 * picks Thai or English names. It formats the amount, fee notation, dates and recurring schedule,
 * and then appends SYRORELConfirmView entries to MainLayout in a fixed order. When the transaction
 * has no source account number, the constructor waits on GetMainAccountTurning and uses the main
 * account's number and name instead. BindingContext is set to the page itself so the bound
 * ImageStatus property shows the status icon. The back button either returns to the overview page
 * or pops this page, depending on PrinoMex.Current.IsPushPaymentMode.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MakeAPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MakeAPayDetailPage : ContentPage
    {
        private TransactionEntity _transaction;
        private BillerEntity _biller;
        private bool _isFavorite;
        private bool? _consentEDonation;
        private AccountEntity _fromAccount;

        /// <summary>
        /// Raises OnPropertyChanged on every set so the status image refreshes through binding. The
        /// constructor sets it before BindingContext is assigned.
        /// </summary>
        public ImageSource ImageStatus { get => _imageStatus; set { _imageStatus = value; OnPropertyChanged(nameof(ImageStatus)); } }
        private ImageSource _imageStatus { get; set; }
        ImageSource displayToAccountImages, displayToAccountImage, displayToAccountImageForResult, displayFromAccountImage;
        /// <summary>
        /// Set only when the transaction's FrAccNo is blank; it then supplies the displayed source
        /// account number and name.
        /// </summary>
        AccountEntity mainAccount;


        /// <summary>
        /// The b argument is cast with "as", so anything that is not a BillerEntity leaves _biller
        /// null, and the Ref1 display lookup below is skipped.
        /// </summary>
        public MakeAPayDetailPage(TransactionEntity transaction, AccountEntity fromAccount, object b, bool isFavorite, bool? consentEDonation = null)
        {
            // These thresholds pick the fee note at the end of the constructor: a fee of 500 or
            // more gets the _500 note, and a fee from 50 up to 500 gets the _50 note. For example,
            // a fee of 120 passes the first test with false and the second with true, so it shows
            // the _50 note.
            decimal hundred = 500;
            decimal fifty = 50;
            _transaction = transaction;
            _isFavorite = isFavorite;
            _consentEDonation = consentEDonation;
            _fromAccount = fromAccount;
            _biller = b as BillerEntity;

            // Must run before MainLayout is used, because InitializeComponent creates the XAML
            // elements.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Status 1 shows the green check, and 2 or 3 show the unsuccessful image. Any other
            // value leaves ImageStatus unset.
            if (transaction.PaymentStatusMAP == 1)
            {
                ImageStatus = ImageSource.FromResource("BrasaRex.Images.Common.displayBigCheckGreen.png");
            }
            if (transaction.PaymentStatusMAP == 2 || transaction.PaymentStatusMAP == 3)
            {
                ImageStatus = ImageSource.FromResource("BrasaRex.Images.Common.displayBigUnSusscess.png");
            }

            ImageSource displayToAccountImage = null;
            string accountNickName = null;
            string refValue1Label = null;
            string refValue2Label = null;
            string fromAccountName = null;
            string toAccountName = null;
            string ref1Value = null;
            string ref2Value = null;
            string MerchantInfoLabel = null;
            string MerchantInfo = null;
            // Ref1 and Ref2 seed the reference values shown later. The shop image is loaded from
            // ShopImageUrl with caching enabled.
            if (_transaction != null)
            {
                ref1Value = _transaction.Ref1;
                ref2Value = _transaction.Ref2;
                displayToAccountImage = new UriImageSource { Uri = new Uri(_transaction.ShopImageUrl), CachingEnabled = true };
            }

            // Get Language
            if (PrinoMex.Current.Language == "th")
            {
                fromAccountName = transaction.FrAccNameTH;
                toAccountName = transaction.ToAccNameTH;
                MerchantInfoLabel = _transaction.MerchantInfoLabelTh;
                MerchantInfo = _transaction.MerchantInfoTh;
            }
            else
            {
                fromAccountName = transaction.FrAccNameEN;
                toAccountName = transaction.ToAccNameEN;
                MerchantInfoLabel = _transaction.MerchantInfoLabelEn;
                MerchantInfo = _transaction.MerchantInfoEn;
            }

            // Formats with two decimals under the current culture, so an Amount of 1234.5 becomes
            // "1,234.50 THB" in a culture that groups digits with commas.
            string amountString = string.Format("{0:N2}", transaction.Amount) + " THB";
            Color? boldTextColor = null;
            //Show value transfer fee notation.

            List<string> notationList = new List<string>();

            // The fee notation is added whenever a fee is present, including zero, which gives
            // "+0.00" with the currency text. The amount turns StrawberryColor only when the fee
            // is above zero.
            if (transaction.TransferFee != null)
            {
                notationList.Add("+" + TransferResources.confirm_service_fee_pattern
                    .Replace("{amount}", string.Format("{0:N2}", transaction.TransferFee))
                    .Replace("{currency}", TransferResources.transfer_thb));

                if (transaction.TransferFee > 0)
                {
                    boldTextColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }

            // A null transaction or due date is shown as "-", so both date entries are always
            // added.
            string transactionDateTimeString, dueDateTimeString, scheduleDateTimeString;
            if (transaction.TranDateTime != null)
            {
                transactionDateTimeString = ((DateTime)transaction.TranDateTime).ToDateTimeStringFormat(isShowSecond: false, flagFormat: 0);
            }
            else
            {
                transactionDateTimeString = "-";
            }
            if (transaction.DueDate != null)
            {
                dueDateTimeString = ((DateTime)transaction.DueDate).ToDateTimeStringFormat(isShowSecond: false, flagFormat: 0);
            }
            else
            {
                dueDateTimeString = "-";
            }

            // Immediate payments, including an unset RecurringType of 0, get no schedule text, so
            // the schedule entry is left out further down.
            if (transaction.RecurringType == 0 || transaction.RecurringType == RecurringType.Now)
            {
                scheduleDateTimeString = null;
            }
            else if (transaction.RecurringType == RecurringType.OneTimeSchedule)
            {
                scheduleDateTimeString = TransferResources.schedule_recurring_one_time;
                if (transaction.StartDate != null)
                    scheduleDateTimeString += ", " + ((DateTime)transaction.StartDate).ToDateStringFormat();
            }
            else
            {
                //case recurring, startdate - enddate
                if (transaction.RecurringType == RecurringType.Daily)
                {
                    scheduleDateTimeString = TransferResources.schedule_recurring_daily;
                }
                else if (transaction.RecurringType == RecurringType.Weekly)
                {
                    scheduleDateTimeString = TransferResources.schedule_recurring_weekly;
                }
                else if (transaction.RecurringType == RecurringType.Monthly)
                {
                    scheduleDateTimeString = TransferResources.schedule_recurring_monthly;
                }
                else
                {
                    scheduleDateTimeString = transaction.RecurringType.ToString();
                }

                if (transaction.StartDate != null)
                {
                    scheduleDateTimeString += ", " + ((DateTime)transaction.StartDate).ToDateStringFormat();
                    if (transaction.EndDate != null)
                        scheduleDateTimeString += " - " + ((DateTime)transaction.EndDate).ToDateStringFormat();
                }
            }

            var fromAccountMask = transaction.FrAccNo;
            // A blank source account number means the main account is looked up. Task.Run starts
            // the async lookup, and Result waits for it before its AccNo and AccName replace the
            // number and name. The source image still comes from the fromAccount argument.
            if (transaction.FrAccNo.IsNullOrEmptyOrWhiteSpace())
            {
                //Main
                var task = System.Threading.Tasks.Task.Run(() => GetMainAccountTurning());
                mainAccount = task.Result;
                fromAccountMask = mainAccount.AccNo;
                fromAccountName = mainAccount.AccName;
            }


            // The shop icon and the shop image from ShopImageUrl are both passed to the
            // destination view.
            ImageSource displayToAccountImages = ImageSource.FromResource("BrasaRex.Images.Common.shopSmall.png");
            displayFromAccountImage = AccountUtils.GetCircleAccountImage(fromAccount);


            // Both account numbers are masked by AccountUtils.GetTypeMaskAccount before display.
            var fromAccountView = new SYRORELConfirmView(displayFromAccountImage, TransferResources.confirm_label_from, fromAccountName, new string[] { AccountUtils.GetTypeMaskAccount(fromAccountMask) }, marginTop: 0, marginBotton: 0);
            var toAccountView = new SYRORELConfirmView(displayToAccountImages, displayToAccountImage, TransferResources.confirm_label_to, toAccountName, new string[] { AccountUtils.GetTypeMaskAccount(transaction.ToAccNo) }, marginTop: 15, marginBotton: 0);

            // The arrow view wraps the source and destination views, so they are added to
            // MainLayout as one child.
            MainLayout.Children.Add(new SYRORELConfirmArrow(fromAccountView, toAccountView, 000, 15));

            if (PrinoMex.Current.Language == "th")
            {
                refValue1Label = MakeAPayResources.map_ref1;
                refValue2Label = MakeAPayResources.map_ref2;
            }
            else
            {
                refValue1Label = MakeAPayResources.map_ref1;
                refValue2Label = MakeAPayResources.map_ref2;
            }

            // With a biller present, Ref1 is mapped through the biller's Ref1SelectionList to get
            // its display value.
            if (!String.IsNullOrEmpty(refValue1Label))
            {
                if(_biller != null)
                {
                    ref1Value = AccountUtils.GetDisplayRefValue(_biller.Ref1SelectionList, ref1Value);
                }
                MainLayout.Children.Add
                (
                    new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"),
                        refValue1Label,
                        ref1Value
                    )

                );
            }

            if (!String.IsNullOrEmpty(refValue2Label))
            {
                //EDonation success
                if (transaction.EDonation != true && !ref2Value.IsNullOrEmpty())
                {
                    MainLayout.Children.Add
                    (
                        new SYRORELConfirmView(
                            null,
                            refValue2Label,
                            ref2Value
                        )

                    );
                }
            }


            // Merchant text longer than 40 characters is cut to 37 characters plus "...", giving
            // exactly 40. For example, 50 characters become 37 + 3 = 40. Text of exactly 40
            // characters is kept whole.
            MerchantInfo = MerchantInfo?.Length > 40 ? MerchantInfo?.Substring(0, Math.Min(MerchantInfo.Length, 37)) + "..." : MerchantInfo;
            // Merchant info appears only when the transaction flag is set and both the label and
            // the text are non-blank after truncation.
            if (transaction.IsMerchantInfoDisplay)
            {
                if (!MerchantInfoLabel.IsNullOrEmptyOrWhiteSpace() && !MerchantInfo.IsNullOrEmptyOrWhiteSpace())
                {
                    MainLayout.Children.Add
                    (
                        new SYRORELConfirmView(
                            null,
                            MerchantInfoLabel,
                            MerchantInfo
                        )

                    );
                }
            }

            // The amount entry is always added and carries the fee notation lines built above.
            MainLayout.Children.Add
            (
                new SYRORELConfirmView(
                    ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                    TransferResources.confirm_label_amount,
                    amountString,
                    notationList.ToArray(),
                    detailTextColor: boldTextColor
                )

            );

            // The reference number entry is skipped when RefNo is blank.
            if (!transaction.RefNo.IsNullOrEmptyOrWhiteSpace())
            {
                MainLayout.Children.Add
                (
                    new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                        TransferResources.confirm_label_refno,
                        transaction.RefNo
                    )

                );
            }


            // The due date and transaction date entries are always added, and show "-" when the
            // date is missing.
            MainLayout.Children.Add
            (
                new SYRORELConfirmView(
                    ImageSource.FromResource("BrasaRex.Images.Common.dueDate.png"),
                    MakeAPayResources.result_label_dueDate,
                    dueDateTimeString
                )

            );

            MainLayout.Children.Add
            (
                new SYRORELConfirmView(
                    ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                    TransferResources.confirm_label_transaction_date,
                   transactionDateTimeString
                )

            );

            // Null here means an immediate payment.
            if (scheduleDateTimeString != null)
            {
                MainLayout.Children.Add
                (
                    new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfSchedule.png"),
                        TransferResources.confirm_label_schedule,
                        scheduleDateTimeString
                    )

                );
            }

            if (!String.IsNullOrEmpty(transaction.Memo))
            {
                MainLayout.Children.Add
                    (
                        new SYRORELConfirmView(
                            ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
                            TransferResources.confirm_label_note,
                            transaction.Memo
                        )

                    );
            }

            // Only statuses 1, 2 and 3 add a status entry: paid, cancelled or expired. Cancelled
            // and expired share the expire icon.
            if (transaction.PaymentStatusMAP == 1)
            {
                MainLayout.Children.Add
                (
                    new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.statusSuccess.png"),
                        MakeAPayResources.result_status_payment_map,
                        MakeAPayResources.result_status_payment_map_paid
                    )

                );
            }

            if (transaction.PaymentStatusMAP == 2)
            {
                MainLayout.Children.Add
                (
                    new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.statusExpire.png"),
                        MakeAPayResources.result_status_payment_map,
                         MakeAPayResources.result_status_payment_map_cancelled
                    )

                );
            }

            if (transaction.PaymentStatusMAP == 3)
            {
                MainLayout.Children.Add
                (
                    new SYRORELConfirmView(
                        ImageSource.FromResource("BrasaRex.Images.Common.statusExpire.png"),
                        MakeAPayResources.result_status_payment_map,
                        MakeAPayResources.result_status_payment_map_expired
                    )

                );
            }

            // The fee note is a plain Label in StrawberryColor and appears only when a fee of at
            // least 50 exists, checking the higher threshold first.
            if (transaction.TransferFee != null)
            {
                if (transaction.TransferFee >= hundred)
                {
                    MainLayout.Children.Add(new Label { Text = TransferResources.confirm_service_fee_notes_500, Style = (Style)Application.Current.Resources["Style-Label-SubBody"], TextColor = (Color)Application.Current.Resources["StrawberryColor"], Margin = new Thickness(20, 20) });
                }
                else if (transaction.TransferFee >= fifty)
                {
                    MainLayout.Children.Add(new Label { Text = TransferResources.confirm_service_fee_notes_50, Style = (Style)Application.Current.Resources["Style-Label-SubBody"], TextColor = (Color)Application.Current.Resources["StrawberryColor"], Margin = new Thickness(20, 20) });
                }
            }


            // Binding the page to itself is what makes ImageStatus reach the XAML.
            this.BindingContext = this;

        }

        /// <summary>
        /// Requests accounts with type argument 20 and flag true. When the response is an error, it
        /// returns a new, empty AccountEntity, so the caller reads default AccNo and AccName.
        /// </summary>
        private async System.Threading.Tasks.Task<AccountEntity> GetMainAccountTurning()
        {
            var accountList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(20, true);
            AccountEntity main = new AccountEntity();
            if (!accountList.IsError())
            {
                if (accountList == null)
                {
                    accountList = new AccountList();
                }
                if (accountList.Account == null)
                {
                    accountList.Account = new List<AccountEntity>();
                }

                //Remove All Fcd
                accountList.Account.RemoveAll(c => (c.IsFCD.GetValueOrDefault(false)));
                // The primary account is preferred; without one, the first remaining account is
                // used.
                main = accountList.Account.Find(item => item.PrimaryAcc == true);
                if (main == null)
                {
                    main = accountList.Account.First();
                }
            }

            return main;
        }

        /// <summary>
        /// Defers to the default back handling unchanged.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// In push payment mode the user leaves for the overview page, and otherwise this page is
        /// popped from the navigation stack.
        /// </summary>
        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            if (PrinoMex.Current.IsPushPaymentMode)
                NavigationUtils.GoToOverviewPage();
            else
                await Navigation.PopAsync();
        }
    }
}
