/*
 * Builds and drives the confirmation screen shown before a transfer, loan withdrawal,
 * Mobile-at-ATM or account-closing transaction is submitted. The constructor reads the
 * TransactionEntity and both accounts once, chooses images, names, masked numbers, fee lines and
 * schedule text by transaction type and language, and appends confirm views to MainLayout in
 * display order. ConfirmButton_Clicked then takes one of four paths by type: a direct fund
 * transfer for owner transfers, the Mobile-at-ATM QR or direct flow, a selfie or PIN step for
 * account closing, or a server confirm followed by an OTP/PIN page or direct execution. The images
 * chosen in the constructor are kept in fields and handed on to the result, selfie and OTP
 * callback pages.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferConfirmPage : ContentPage
    {
        /// <summary>
        /// Same object as the constructor's transaction argument, so values written to it in the
        /// constructor (contact image path, contact name) travel with it to the later pages.
        /// </summary>
        private TransactionEntity _transaction;
        private bool _isFavorite;
        private ImageSource displayToAccountImage, displayFromAccountImage;
        private AccountEntity _fromaccount;
        /// <summary>
        /// Set in the constructor for the P2P, scan-to-transfer and scan-to-e-wallet types; later
        /// in the constructor it switches the recipient text to the Thai name and PromptPay number
        /// formatting.
        /// </summary>
        public bool _isPromptPay { get; set; }
        public bool _isMobileAtATM { get; set; }
        /// <summary>
        /// Holds the final recipient display text chosen in the constructor, after the
        /// Mobile-at-ATM and PromptPay overrides.
        /// </summary>
        public string toaccnoPromptPay { get; set; }

        public TransferConfirmPage(TransactionEntity transaction, AccountEntity fromAccount, AccountEntity toAccount, bool isFavorite = false)
        {
            // Fee thresholds for the warning notes at the end of the constructor: a fee of at
            // least 500 gets the 500 note, at least 50 gets the 50 note.
            int Hnd = 500;
            int Fifti = 50;
            _fromaccount = fromAccount;
            _transaction = transaction;
            _isFavorite = isFavorite;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Chooses the recipient image by type; owner transfers and the final fallback both use
            // the account's circle image.
            if (transaction.TransactionType == TransactionType.TransferOwner)
            {
                displayToAccountImage = AccountUtils.GetCircleAccountImage(toAccount);
            }
            else if (transaction.TransactionType == TransactionType.TransferP2PMobileOnUs ||
                     transaction.TransactionType == TransactionType.TransferP2PCitizenOnUs ||
                     transaction.TransactionType == TransactionType.TransferP2PCitizenOffUs ||
                     transaction.TransactionType == TransactionType.TransferP2PMobileOffUs ||
                     transaction.TransactionType == TransactionType.TransferP2PMobile ||
                     transaction.TransactionType == TransactionType.TransferP2PCitizen ||
                     transaction.TransactionType == TransactionType.ScanToTransfer ||
                     transaction.TransactionType == TransactionType.ScanToEWallet)

            {
                _isPromptPay = true;
                // When the recipient has a contact file and the account number is not a citizen
                // ID, the contact photo and name are shown and copied onto the transaction;
                // otherwise GetImagePromptPay is called with true instead of false.
                if (!toAccount.FileNameContact.IsNullOrEmpty() && !AccountUtils.CheckCitiezenID(toAccount.AccNo))
                {
                    _transaction.PathimgProptPay = toAccount.FileNameContact;
                    transaction.NameContact = toAccount.NameContact;
                    displayToAccountImage = AccountUtils.GetImagePromptPay(toAccount, false);
                }
                else
                {
                    displayToAccountImage = AccountUtils.GetImagePromptPay(toAccount, true);
                }
            }
            else if (transaction.TransactionType == TransactionType.MobileAtATM)
            {
                // Mobile-at-ATM has no real recipient account, so a fixed embedded image is used
                // and the recipient number is blanked later in the constructor.
                _isMobileAtATM = true;
                toAccount = new AccountEntity();
                displayToAccountImage = ImageSource.FromResource("BrasaRex.Images.Transfer.confirmmobileatatm.png");
            }
            else
            {
                displayToAccountImage = AccountUtils.GetCircleAccountImage(toAccount);
            }

            string fromText, toText;
            // Account names come in Thai and English; the current language picks which pair is
            // shown.
            if (PrinoMex.Current.Language == "th")
            {
                fromText = transaction.FrAccNameTH;
                toText = transaction.ToAccNameTH;
            }
            else
            {
                fromText = transaction.FrAccNameEN;
                toText = transaction.ToAccNameEN;
            }

            if (transaction.TransactionType == TransactionType.LoanWithDraw)
            {
                // Loan withdrawals fall back to the other language's name when the preferred one
                // is null, then to an empty string, and finally to the account-type label when
                // both names are empty.
                fromText = PrinoMex.Current.Language == "th" ? transaction.FrAccNameTH.GetValueOrDefault(transaction.FrAccNameEN.GetValueOrDefault(""))
                                                                : transaction.FrAccNameEN.GetValueOrDefault(transaction.FrAccNameTH.GetValueOrDefault(""));
                if(fromText.IsNullOrEmpty())
                {
                    fromText = AccountUtils.GetDisplayAccountType(fromAccount);
                }
            }

            // Always two decimals with thousands separators, for example 1500 gives "1,500.00 THB"
            // under an English culture.
            string amountText = string.Format("{0:N2}", transaction.Amount) + " THB";

            Color? feeTextColor = null;
            List<string> feeText = new List<string>();

            // Account-closing types list balance and interest as additions and tax and
            // miscellaneous fee as deductions; each line is added only when its value is present,
            // so the list may be empty.
            if (_transaction.TransactionType == TransactionType.TransferCloseAccOwnCASA || _transaction.TransactionType == TransactionType.TransferClosePPCitizenOnUs || _transaction.TransactionType == TransactionType.TransferClosePPCitizenOffUs)
            {
                // Each pattern has its {amount} and {currency} placeholders replaced, for example
                // a ledger balance of 1234.5 becomes "+" followed by the pattern holding
                // "1,234.50" and the THB label.
                if(transaction.FrLedgerBal != null) feeText.Add("+" + TransferResources.closeaccount_balance_pattern.Replace("{amount}", String.Format("{0:N2}", transaction.FrLedgerBal)).Replace("{currency}", TransferResources.transfer_thb));
                if(transaction.ToInterest != null) feeText.Add("+" + TransferResources.closeaccount_interest_pattern.Replace("{amount}", String.Format("{0:N2}", transaction.ToInterest)).Replace("{currency}", TransferResources.transfer_thb));
                if(transaction.TaxAmount != null) feeText.Add("-" + TransferResources.closeaccount_tax_pattern.Replace("{amount}", String.Format("{0:N2}", transaction.TaxAmount)).Replace("{currency}", TransferResources.transfer_thb));
                if(transaction.CommissionFee != null) feeText.Add("-" + TransferResources.closeaccount_miscondfee_pattern.Replace("{amount}", String.Format("{0:N2}", transaction.CommissionFee)).Replace("{currency}", TransferResources.transfer_thb));
            }
            else 
            {
                // Other types show at most one service-fee line; a zero fee is still listed but
                // keeps the default colour, and only a positive fee gets the StrawberryColor
                // resource.
                if (transaction.TransferFee != null)
                {
                    feeText.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", String.Format("{0:N2}", transaction.TransferFee)).Replace("{currency}", TransferResources.transfer_thb));
                    if (transaction.TransferFee > 0)
                    {
                        feeTextColor = (Color)Application.Current.Resources["StrawberryColor"];
                    }
                }
            }
            

            string dateText;
            // With no transaction time the date row shows a dash rather than being hidden.
            if (transaction.TranDateTime != null)
            {
                dateText = transaction.TranDateTime.Value.ToDateTimeStringFormat(true, false);
            }
            else
            {
                dateText = "-";
            }

            string scheduleText;
            // scheduleText stays null for immediate transactions, which later suppresses the
            // schedule row entirely.
            if (transaction.RecurringType == RecurringType.None || transaction.RecurringType == RecurringType.Now)
            {
                scheduleText = null;
            }
            else if (transaction.RecurringType == RecurringType.OneTimeSchedule)
            {
                scheduleText = TransferResources.schedule_recurring_one_time;
                if (transaction.StartDate != null)
                {
                    scheduleText += ", " + transaction.StartDate.Value.ToDateStringFormat();
                }
            }
            else
            {
                // Recurring types without a dedicated resource fall back to the enum name; for
                // example Weekly with start and end dates yields the weekly text, then ", start",
                // then " - end".
                if (transaction.RecurringType == RecurringType.Daily)
                {
                    scheduleText = TransferResources.schedule_recurring_daily;
                }
                else if (transaction.RecurringType == RecurringType.Weekly)
                {
                    scheduleText = TransferResources.schedule_recurring_weekly;
                }
                else if (transaction.RecurringType == RecurringType.Monthly)
                {
                    scheduleText = TransferResources.schedule_recurring_monthly;
                }
                else
                {
                    scheduleText = transaction.RecurringType.ToString();
                }

                if (transaction.StartDate != null)
                {
                    scheduleText += ", " + transaction.StartDate.Value.ToDateStringFormat();

                    // An end date is appended only when a start date exists; an end date alone is
                    // dropped.
                    if (transaction.EndDate != null)
                    {
                        scheduleText += " - " + transaction.EndDate.Value.ToDateStringFormat();
                    }
                }
            }

            string fromTitle = TransferResources.confirm_label_from;
            if (transaction.TransactionType == TransactionType.LoanWithDraw)
            {
                fromTitle = TransferResources.transfer_cash_withdrawal_From_detail;
            }
            displayFromAccountImage = AccountUtils.GetCircleAccountImage(fromAccount);
            SYRORELConfirmView fromAccountView;
            // Whether or not list V2 is on, a number that already contains a dash is shown as
            // stored; only dash-free numbers go through GetTypeMaskAccount.
            if (PrinoMex.Current.IsListV2 && transaction.FrAccNo.Contains("-"))
            {
                fromAccountView = new SYRORELConfirmView(displayFromAccountImage, fromTitle, fromText, new string[] { transaction.FrAccNo }, 0, 0, true);
            }
            else if (transaction.FrAccNo.Contains("-"))
            {
                fromAccountView = new SYRORELConfirmView(displayFromAccountImage, fromTitle, fromText, new string[] { transaction.FrAccNo }, 0, 0, true);
            }
            else
            {
                fromAccountView = new SYRORELConfirmView(displayFromAccountImage, fromTitle, fromText, new string[] { AccountUtils.GetTypeMaskAccount(transaction.FrAccNo) }, 0, 0, true);
            }

            string toNo;
            // Masking of the recipient number depends on IsEntryNo being off and
            // CheckShowToListV2; the second argument to GetTypeMaskAccount is true only for a
            // 15-character number, with null treated as empty.
            if (!PrinoMex.Current.IsEntryNo && CheckShowToListV2(transaction.TransactionType))
            {
                toNo = AccountUtils.GetTypeMaskAccount(transaction.ToAccNo, transaction.ToAccNo.GetValueOrDefault("").Length == 15);
            }
            else
            {
                toNo = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo.Replace("-", ""), false);
            }

            // A 15-character number beginning with this prefix always uses GetDisplayAccountNo,
            // overriding the choice made just above.
            if (transaction.ToAccNo.StartsWith("025") && transaction.ToAccNo.Length == 15)
            {
                toNo = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo, false);
            }

            // These overrides run after the normal numbering, so Mobile-at-ATM and PromptPay
            // results replace whatever toNo and toText were set to earlier.
            if (_isMobileAtATM)
            {
                toText = TransferResources.mobileatatm_toaccno;
                toNo = "";
            }

            if (_isPromptPay)
            {
                toText = transaction.ToAccNameTH;
                // Citizen IDs and 10-character values get PromptPay formatting; other recipients
                // are shown as dash-free account numbers.
                if (AccountUtils.CheckCitiezenID(transaction.ToAccNo) || transaction.ToAccNo.Length == 10)
                {
                    toNo = AccountUtils.GetFormatPromptPay(transaction.ToAccNo);
                }
                else
                {
                    toNo = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo.Replace("-", ""), false);
                }
            }
            
            // The label is picked from the enum's name, so any type whose name begins with
            // "Transfer" (case-insensitive) gets the transfer-to label and others such as
            // MobileTopup get the plain to label; loan withdrawals then override it.
            string toTitle = transaction.TransactionType.ToString().StartsWith("Transfer", StringComparison.OrdinalIgnoreCase) ? TransferResources.confirm_label_transfer_to : TransferResources.confirm_label_to;
            if (transaction.TransactionType == TransactionType.LoanWithDraw)
            {
                toTitle = TransferResources.transfer_cash_withdrawal_To_detail;
            }

            toaccnoPromptPay = toText;
            var toAccountView = new SYRORELConfirmView(displayToAccountImage, toTitle, toText, new string[] { toNo }, 0, 0, true);
                                                                                                    
            // Children are added in the order they appear on screen: the from/to arrow first, then
            // amount, reference, date, optional schedule, optional memo and optional notes.
            MainLayout.Children.Add(new SYRORELConfirmArrow(fromAccountView, toAccountView, 0, 15));

            string amountTitle = TransferResources.confirm_label_amount;
            if (transaction.TransactionType == TransactionType.LoanWithDraw)
            {
                amountTitle = TransferResources.transfer_cash_withdrawal_header_amount;
            }
            else if (_transaction.TransactionType == TransactionType.TransferCloseAccOwnCASA || _transaction.TransactionType == TransactionType.TransferClosePPCitizenOnUs || _transaction.TransactionType == TransactionType.TransferClosePPCitizenOffUs)
            {
                amountTitle = TransferResources.closeaccount_confirm_amount;
            }

            // The fee lines go in as the detail array under the amount, coloured with feeTextColor
            // when one was set.
            var amountView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                                                amountTitle,
                                                amountText, feeText.ToArray(),
                                                15, 0, false,
                                                feeTextColor);
            MainLayout.Children.Add(amountView);

            var refnoView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                                               TransferResources.confirm_label_refno,
                                               transaction.RefNo,
                                               null, 15, 0, false);
            MainLayout.Children.Add(refnoView);

            var dateView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                                              TransferResources.confirm_label_transaction_date,
                                              dateText,
                                              null, 15, 0, false);
            MainLayout.Children.Add(dateView);

            // The schedule row is left out for immediate transactions, where scheduleText is null.
            if (scheduleText != null)
            {
                var scheduleView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfSchedule.png"),
                                                      TransferResources.confirm_label_schedule,
                                                      scheduleText,
                                                      null, 15, 0, false);
                MainLayout.Children.Add(scheduleView);
            }

            if (!string.IsNullOrEmpty(transaction.Memo))
            {
                var msgView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
                                                 TransferResources.confirm_label_note,
                                                 transaction.Memo,
                                                 null, 15, 0, false);
                MainLayout.Children.Add(msgView);
            }
        

            // The 500 note takes priority; a fee of 75 shows only the 50 note, and a null fee or
            // one under 50 shows neither.
            if (transaction.TransferFee != null && transaction.TransferFee >= Hnd)
            {
                MainLayout.Children.Add(new Label()
                {
                    Text = TransferResources.confirm_service_fee_notes_500,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                    Margin = new Thickness(20, 20)
                });
            }
            else if (transaction.TransferFee != null && transaction.TransferFee >= Fifti)
            {
                MainLayout.Children.Add(new Label()
                {
                    Text = TransferResources.confirm_service_fee_notes_50,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                    Margin = new Thickness(20, 20)
                });
            }
            // Mobile-at-ATM confirmations end with an extra explanatory label in the
            // BrownishGrayTwoColor resource.
            if (transaction.TransactionType == TransactionType.MobileAtATM)
            {
                var z = new Label
                {
                    Margin = new Thickness(20, 20, 20, 10),
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    Text = TransferResources.mobile_atm_detail_confirm,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                };
                MainLayout.Children.Add(z);
            }
        }

        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // Returns early when the button is disabled, since several paths disable it while a
            // request or navigation is pending.
            if (!ConfirmButton.IsEnabled)
                return;

            PrinoMex.Current.IsHistory = false;

            // Owner transfers skip the confirm/OTP step and execute straight away with the
            // transaction's reference number; the button stays disabled unless an error dialog is
            // shown.
            if (_transaction.TransactionType == TransactionType.TransferOwner || _transaction.TransactionType == TransactionType.LoanOwner)
            {
                //Owner Flow
                ConfirmButton.IsEnabled = false;

                FullWaitingSign.ShowWaitingSign(this);
                Task.Run(async () =>
                {
                    // Runs on a background task; every UI change after the response is marshalled
                    // back to the main thread.
                    var response = await PrinoMex.Current.Connection.FundTransfer(null, null, _transaction.RefNo);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (response.IsError())
                        {
                            // Errors flagged as needing the unsuccess page replace this page in
                            // the stack; other errors show a dialog and let the user retry.
                            if (response.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new TransferUnsuccessPage(response));
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, response);
                                ConfirmButton.IsEnabled = true;
                            }
                        }
                        else
                        {
                            // On success this page is replaced by the result page, reusing the
                            // images chosen in the constructor.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new TransferResultPage(response, null, _isFavorite, displayFromAccountImage, displayToAccountImage));
                        }
                    });
                });
            }
            else if (_transaction.TransactionType == TransactionType.MobileAtATM)
            {
                // With QR scanning enabled the user confirms an alert and is sent to the scanner
                // with a callback holding the transaction; cancelling the alert does nothing
                // further.
                bool isScanQRMobileATM = PrinoMex.IsEnableScanQRMobileATM;
                if (isScanQRMobileATM)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (await CustomActionAlert.DisplayAlert("", TransferResources.mobileatatm_alertQRCode, StringResources.Confirm_btn_popup, StringResources.Cancel_btn_popup, true, DestructionPosition.Left, true))
                        {
                            var scannerCallback = new MobileATMScannerCallback(_transaction);
                            await Services.NavigationUtils.PushPageWithTabBar(this, new Views.UniversalQR.UniversalQRScanPage(scannerCallback));
                        }
                    });
                }
                else
                {
                    Task.Run(async () =>
                    {
                        // Without scanning the Mobile-at-ATM request runs directly with an empty
                        // string argument, and the button is re-enabled on the main thread once it
                        // returns.
                        await TransactionUtil.ExecuteMobileATM(this, "", _transaction, isScanQRMobileATM);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ConfirmButton.IsEnabled = true;
                        });
                    });
                }
            }
            else if (_transaction.TransactionType == TransactionType.TransferCloseAccOwnCASA || _transaction.TransactionType == TransactionType.TransferClosePPCitizenOnUs || _transaction.TransactionType == TransactionType.TransferClosePPCitizenOffUs)
            {
                // Account closing first asks the user to confirm, then routes by ConfirmFlow and
                // whether the source account is a DSaving account: 1 leads to a selfie page, 0 to
                // a PIN entry page, and any other value leaves the user on this page.
                string labelOrMsg = TransferResources.closeaccount_alert_confirm;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await DisplayAlert("", labelOrMsg, StringResources.Confirm_btn_popup, StringResources.button_Cancel))
                    {
                        // DSaving accounts use the online-account close-account pages; every other
                        // account type uses the NDID close-account pages, each fed the
                        // transaction's Ref5 or the transaction itself plus both images.
                        if (_transaction.ConfirmFlow == 1 && _fromaccount.AccType == AccountType.DSaving)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new Views.OpenAccOnline.CloseAccount.ZENDEREXCloseAccountSelfiePage(_transaction.Ref5, displayFromAccountImage, displayToAccountImage));
                            });
                        }
                        else if (_transaction.ConfirmFlow == 1 && _fromaccount.AccType != AccountType.DSaving)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new Views.NDID.CloseAccount.NDIDCloseAccountSelfiePage(_transaction.Ref5, displayFromAccountImage, displayToAccountImage));
                            });
                        }
                        else if (_transaction.ConfirmFlow == 0 && _fromaccount.AccType == AccountType.DSaving)
                        {
                            var callback = new Views.OpenAccOnline.CloseAccount.JHWCloseAccountPINCallback(_transaction, displayFromAccountImage, displayToAccountImage);
                            var otpPage = new ConfirmOTPNewPage(StringResources.button_back,
                                                                                        StringResources.OTPBox_LoginPin,
                                                                                        "",
                                                                                        callback,
                                                                                        Views.Custom.SyrorelOTPBox.OTPFlow.PIN);
                            Device.BeginInvokeOnMainThread(async () =>
                                await NavigationUtils.PushPageWithTabBar(this, otpPage));
                        }
                        else if (_transaction.ConfirmFlow == 0 && _fromaccount.AccType != AccountType.DSaving)
                        {
                            var callback = new Views.NDID.CloseAccount.CloseAccountPINCallback(_transaction, displayFromAccountImage, displayToAccountImage);
                            var otpPage = new ConfirmOTPNewPage(StringResources.button_back,
                                                                                        StringResources.OTPBox_LoginPin,
                                                                                        "",
                                                                                        callback,
                                                                                        Views.Custom.SyrorelOTPBox.OTPFlow.PIN);
                            Device.BeginInvokeOnMainThread(async () =>
                                await NavigationUtils.PushPageWithTabBar(this, otpPage));
                        }
                    }
                });
            }
            else
            {
                // Other types first ask the server to confirm the transfer; the response's
                // ConfirmFlow then decides whether an OTP or PIN step is needed.
                ConfirmButton.IsEnabled = false;

                FullWaitingSign.ShowWaitingSign(this);
                Task.Run(async () =>
                {
                    SyrorelConnection connection = PrinoMex.Current.Connection;
                    TransactionEntity response = new TransactionEntity();
                    if (_transaction.TransactionType == TransactionType.MobileAtATM)
                    {
                        response = await connection.ConfirmMobileAtATM();
                    }
                    else
                    {
                        response = await connection.ConfirmTransfer();
                    }

                    FullWaitingSign.RemoveWaitingSign(this);

                    if (response.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(this, response);
                            ConfirmButton.IsEnabled = true;
                        });
                    }
                    else
                    {
                        // The callback keeps the original transaction, not the response, so
                        // ExecuteFundTransfer later runs against the data shown on this page.
                        var callback = new MyOTPCallback(_transaction, _isFavorite, displayFromAccountImage, displayToAccountImage);

                        // A ConfirmFlow of -1 executes at once, passing the response's OTP
                        // reference with an empty password instead of showing an OTP page.
                        if (response.ConfirmFlow == -1)
                        {
                            await TransactionUtil.ExecuteFundTransfer(this, response.OTPRef, "", _transaction, _isFavorite, displayFromAccountImage, displayToAccountImage);
                        }
                        else
                        {
                            string descriptionText = StringResources.OTPPage_header_page;
                            var flow = Views.Custom.SyrorelOTPBox.OTPFlow.Normal;
                            // A ConfirmFlow of 1 switches the page to PIN entry with the PIN
                            // description; other values keep the normal OTP flow and header.
                            if (response.ConfirmFlow == 1)
                            {
                                flow = Views.Custom.SyrorelOTPBox.OTPFlow.PIN;
                                descriptionText = StringResources.OTPBox_Pin;
                            }
                            var otpPage = new ConfirmOTPNewPage(StringResources.button_back,
                                                                                        descriptionText,
                                                                                        response.OTPRef,
                                                                                        callback,
                                                                                        flow);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The button is re-enabled only after the OTP page is pushed, so
                                // returning to this page lets the user confirm again.
                                await NavigationUtils.PushPageWithTabBar(this, otpPage);
                                ConfirmButton.IsEnabled = true;
                            });
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Owner, Fenlarex third-party, loan-other and top-up targets are never list-V2 masked. Other
        /// types are masked only when they are not ORFT third-party, not PromptPay, and mask V2 is
        /// off.
        /// </summary>
        private bool CheckShowToListV2(TransactionType type)
        {
            switch (type)
            {
                case TransactionType.TransferOwner:
                case TransactionType.TransferFenlarex3rd:
                case TransactionType.LoanOther:
                case TransactionType.MobileTopup:
                    return false;
                default:
                    // Any type not listed above gets true only when all three conditions hold;
                    // this result is combined with IsEntryNo by the constructor when choosing the
                    // recipient number format.
                    if (type != TransactionType.TransferORFT3rd && !PrinoMex.Current.IsMaskV2 && !AccountUtils.CheckIsPromptpay(type))
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// OTP page callback for the general transfer path: back pops the OTP page, and a submitted
        /// OTP or PIN runs the fund transfer with the stored transaction and images.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private TransactionEntity _transaction;
            private bool _isFavorite;
            private ImageSource _toAccountImageSource, _fromAccountImageSource;

            public MyOTPCallback(TransactionEntity transaction, bool isFavorite, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
            {
                _transaction = transaction;
                _isFavorite = isFavorite;
                _fromAccountImageSource = fromAccountImageSource;
                _toAccountImageSource = toAccountImageSource;
            }


            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            public async override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                bool result = await TransactionUtil.ExecuteFundTransfer(page, otpReferenceNo, otpPasword, _transaction, _isFavorite, _fromAccountImageSource, _toAccountImageSource);
                // A failed execution clears the entered code so the user can type it again, and
                // the boolean is returned to the OTP page.
                if (!result) page.ClearOTP();
                return result;
            }
        }
    }
}
