/*
 * Shows the result screen after a payment or transfer, building an on-screen summary in
 * MainContent and a separate receipt layout from one transaction record. The constructor either
 * hands all layout to a callback object and returns early, or fills the headers, date, from/to
 * account rows, biller info, amount, reference/QR and note rows itself. It reads language,
 * entry-mode, payment-mode and merchant settings from PrinoMex.Current along the way. OnAppearing
 * sizes the receipt view, lets the callback act, then calls SaveReceipt up to three times with
 * growing delays while the done button stays disabled. The done button's action depends on push or
 * notification payment mode, and both actions clear the make-a-pay state.
 */
#pragma warning disable CS8618 // Non-nullable field is uninitialized. Consider declaring as nullable.

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MakeAPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MakeAPayTransferResultPage : ContentPage
    {
        private bool saving = false;
        /// <summary>
        /// Read by OnAppearing to decide whether more SaveReceipt attempts are needed and whether
        /// the done button can be enabled at once.
        /// </summary>
        public bool saved = false;
        private bool manualSaved = false;
        private string savedPath;
        private bool adding;
        private bool added;
        /// <summary>
        /// Set only when the source object is a TransactionEntity, so it stays null for any other
        /// source type.
        /// </summary>
        public TransactionEntity _transaction;
        public BillerEntity _biller;
        /// <summary>
        /// Keeps the raw constructor argument, whatever its type, even when it is not a
        /// TransactionEntity.
        /// </summary>
        public object _sourceData;
        private bool _isFavorite;
        /// <summary>
        /// Set only on the constructor's non-callback path; when a callback is given it keeps its
        /// default of false.
        /// </summary>
        private bool _isPromptpay;
        /// <summary>
        /// When non-null, this object takes over layout in the constructor and runs extra work in
        /// OnAppearing before the receipt is saved.
        /// </summary>
        private IMakeAPayTransferResultPage callBack;

        /// <summary>
        /// Constructor working with TransactionEntity data only
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="biller"></param>
        /// <param name="isFavorite"></param>
        public MakeAPayTransferResultPage(TransactionEntity transaction, BillerEntity biller = null, bool isFavorite = false, ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null) : this(transaction, biller, isFavorite, null,fromAccountImageSource,toAccountImageSource)
        {
        }

        /// <summary>
        /// Generic constructor to handle Transactions and PaymentHistories
        /// </summary>
        /// <param name="sourceData"></param>
        /// <param name="biller"></param>
        /// <param name="isFavorite"></param>
        /// <param name="_callBack"></param>
        public MakeAPayTransferResultPage(object sourceData, BillerEntity biller, bool isFavorite, IMakeAPayTransferResultPage _callBack, ImageSource fromAccountImageSource = null, ImageSource toAccountImageSource = null)
        {
            // Fields are assigned before InitializeComponent so the callback branch below sees
            // them already set.
            _biller = biller;
            _isFavorite = isFavorite;
            callBack = _callBack;
            _sourceData = sourceData;
            // The type test leaves _transaction null for any other object type instead of throwing
            // on a failed cast.
            if (sourceData != null)
            {
                if (sourceData is TransactionEntity)
                {
                    _transaction = sourceData as TransactionEntity;
                }
            }

            // Must run before any named control such as HeaderLabel or DoneButton is touched,
            // since those are created by the XAML load.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The done button stays disabled until OnAppearing has finished its receipt save
            // attempts.
            this.setButtonIsEnable(false);
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);


            // Returning here skips every row built below, so with a callback the page content
            // comes only from OnLoadFormAction and PrinoMex.Current.IsEntryNo is not reset.
            if (callBack != null)
            {
                callBack?.OnLoadFormAction(this, ReceiptView, ReceiptMainContent, ReceiptHeaderLabel, ReceiptTransactionDateLabel,
                   MainFrame, MainImageTransaction, MainContent, HeaderLabel, TransactionDateLabel, MainAction, SaveAction, FavoriteAction, ShareAction);
                return;
            }

            // An empty default lets the code below read transaction properties without null checks
            // when the source is not a TransactionEntity.
            TransactionEntity transaction = new TransactionEntity();
            if (sourceData != null)
            {
                if (sourceData is TransactionEntity)
                {
                    _transaction = sourceData as TransactionEntity;
                    transaction = (sourceData as TransactionEntity);
                }
            }

            // Payment wording is used for these two types and transfer wording for every other
            // type.
            if (transaction.TransactionType == TransactionType.TransferMakeAPay || transaction.TransactionType == TransactionType.PushPayment)
            {
                HeaderLabel.Text = MakeAPayResources.result_payment_successful;
                ReceiptHeaderLabel.Text = MakeAPayResources.result_payment_successful;
            }
            else
            {
                HeaderLabel.Text = TransferResources.result_transfer_successful;
                ReceiptHeaderLabel.Text = TransferResources.result_transfer_successful;
            }
            // A donation header replaces the payment or transfer header unless the biller service
            // type is "10". A null EAIBillerServiceType counts as not "10".
            if (transaction.EDonation == true && !string.Equals(transaction.EAIBillerServiceType, "10", StringComparison.OrdinalIgnoreCase))
            {
                HeaderLabel.Text = TransferResources.eDonation_Success;
                ReceiptHeaderLabel.Text = TransferResources.eDonation_Success;
            }
            // TranDateTime is nullable, so both date labels keep their XAML text when no time is
            // present.
            if (transaction.TranDateTime != null)
            {
                TransactionDateLabel.Text = transaction.TranDateTime.Value.ToDateTimeStringFormat(true, false, 0, false);
                ReceiptTransactionDateLabel.Text = transaction.TranDateTime.Value.ToDateTimeStringFormat(true, false, 0, false);
            }

            string txtFromAccName;
            string txtToAccName;

            // Any language other than "th" falls to the English account names.
            if (PrinoMex.Current.Language == "th")
            {
                txtFromAccName = transaction.FrAccNameTH;
                txtToAccName = transaction.ToAccNameTH;
            }
            else
            {
                txtFromAccName = transaction.FrAccNameEN;
                txtToAccName = transaction.ToAccNameEN;
            }
            // For these three request types the from-name becomes the logged-in customer's full
            // name instead of a name from the transaction.
            if (transaction.TransactionType == TransactionType.ApplyAutoDebit ||
                transaction.TransactionType == TransactionType.ApplySMSBanking ||
                transaction.TransactionType == TransactionType.RequestCreditBureau)
            {
                txtFromAccName = PrinoMex.Current.CustomerFullName;
            }

            string txtPaymentAmount = null;
            string txtPaymentAmountNoComma = null;
            string txtPaymentUNit = null;

            // The N2 format gives two decimals with group separators for the current culture, so
            // 1234.5 becomes "1,234.50 THB" in a culture that groups with commas; the unit-less
            // copy feeds AddAmountRow.
            if (transaction.Amount != null)
            {
                txtPaymentAmount = String.Format("{0:N2}", transaction.Amount) + " THB";
                txtPaymentAmountNoComma = String.Format("{0:N2}", transaction.Amount);
                txtPaymentUNit = "THB";
            }
            string txtForeignAmount = null;
            // The pattern drops trailing zeros and keeps up to four decimals, so 1234.5 becomes
            // "1,234.5" followed by a space and the currency code; both amount and code are
            // required.
            if (transaction.LocalAmount != null && transaction.LocalCurrencyCode != null)
            {
                txtForeignAmount = String.Format("{0:#,0.####}", transaction.LocalAmount) + " " + transaction.LocalCurrencyCode;
            }
            // Null means the amount row uses its default text color.
            Color? amountTextColor = null;
            List<string> serviceFeeList = new List<string>();
            List<string> serviceFeeWithoutUnitList = new List<string>();
            List<string> serviceFeePatternList = new List<string>();
            // The three fee lists each get at most one item and are filled together, so they stay
            // the same length; with no fee they are empty and the amount rows show no fee detail.
            if (transaction.TransferFee != null)
            {
                serviceFeeList.Add(TransferResources.confirm_service_fee);
                serviceFeeWithoutUnitList.Add(String.Format("{0:N2}", transaction.TransferFee) + " " + TransferResources.transfer_thb);
                // With a fee of 15 the pattern's {amount} becomes "15.00" and {currency} the THB
                // resource text, and a "+" is prefixed.
                serviceFeePatternList.Add("+" + TransferResources.confirm_service_fee_pattern
                    .Replace("{amount}", String.Format("{0:N2}", transaction.TransferFee))
                    .Replace("{currency}", TransferResources.transfer_thb));
                // A fee of exactly zero still adds the fee lines but leaves the amount in its
                // default color.
                if (transaction.TransferFee > 0)
                {
                    amountTextColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }
            // The amount row appears only when Amount is present, since txtPaymentAmount is set
            // only in that case.
            if (txtPaymentAmount != null)
            {
                AddAmountRow(TransferResources.result_label_amount, txtPaymentAmountNoComma, txtPaymentUNit, serviceFeePatternList.ToArray(), amountTextColor);
            }

            string txtFromAccHideNumber = AccountUtils.GetDisplayAccountNoMask(transaction.FrAccNo, TransactionType.None);
            // The from row shows the type-masked account number, with the hidden-number form as
            // its second value.
            AddDataRow(TransferResources.result_label_from, txtFromAccName, new string[] {
                    AccountUtils.GetTypeMaskAccount(transaction.FrAccNo) }, new string[] { txtFromAccHideNumber }, null, null, false, true, fromAccountImageSource, null, false, true, false);
            // Also fills the FromToGrid header area with the same name, masked number and image.
            SetFromAccountData(TransferResources.result_label_from, txtFromAccName, AccountUtils.GetTypeMaskAccount(transaction.FrAccNo), fromAccountImageSource);

            string txtToAccNo;
            // IsEntryNo picks a masked or full display; the second argument is true only when the
            // number has exactly 15 characters, and a null number counts as empty.
            if (!PrinoMex.Current.IsEntryNo)
                txtToAccNo = AccountUtils.GetTypeMaskAccount(transaction.ToAccNo, ((transaction.ToAccNo ?? "").Length == 15));
            else
                txtToAccNo = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo, ((transaction.ToAccNo ?? "").Length == 15));

            string txtToAccHideNumber = AccountUtils.GetDisplayAccountNoMask(transaction.ToAccNo, transaction.TransactionType);
            // PromptPay and the two scan types replace the earlier choice with an unhyphenated
            // mask, or the raw number in entry mode.
            if (AccountUtils.CheckIsPromptpay(transaction.TransactionType)
                || transaction.TransactionType == TransactionType.ScanToEWallet || transaction.TransactionType == TransactionType.ScanToTransfer)
            {
                _isPromptpay = true;
                if (!PrinoMex.Current.IsEntryNo)
                    txtToAccNo = AccountUtils.GetTypeMaskAccountNoHyphen(transaction.ToAccNo);
                else
                    txtToAccNo = transaction.ToAccNo;
            }
            else
            {
                _isPromptpay = false;
            }
            // Top-up to e-wallet shows no destination number at all.
            if (transaction.TransactionType == TransactionType.TopupeWallet)
            {
                txtToAccNo = "";
            }
            //**FixDev8.7 ToAccNoEWallet start prefix with 025 must show maskAccount
            if (transaction.ToAccNo != null && transaction.ToAccNo.StartsWith("025") && transaction.ToAccNo.Length == 15)
            {
                if (!PrinoMex.Current.IsEntryNo)
                    txtToAccNo = AccountUtils.GetTypeMaskAccount(transaction.ToAccNo);
                else
                    txtToAccNo = AccountUtils.GetDisplayAccountNo(transaction.ToAccNo);
            }
            // IsEntryNo is cleared once used so it does not carry over to later screens; the
            // callback path returns before reaching this.
            PrinoMex.Current.IsEntryNo = false;

            // Uses the enum member's name: TransferMakeAPay starts with "Transfer" and gets the
            // transfer-to label, while PushPayment gets the plain to label.
            string toTitle = transaction.TransactionType.ToString().StartsWith("Transfer", StringComparison.Ordinal) ? TransferResources.result_label_transfer_to : TransferResources.result_label_to;
            if (transaction.TransactionType == TransactionType.LoanWithDraw)
            {
                toTitle = TransferResources.transfer_cash_withdrawal_To_detail;
            }


            // The toAccountImageSource argument is replaced here on every non-callback path, so a
            // caller's value never reaches the to row.
            if (PrinoMex.Current.TransMakeAPayEntity.ShopImage.IsNullOrEmptyOrWhiteSpace())
            {
                // add default picture when the shop has no image
                toAccountImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png");

            }
            else
            {
                toAccountImageSource = ImageUtils.GetImageResourceFromUrl(PrinoMex.Current.TransMakeAPayEntity.ShopImage);
            }
            // The to row gets the display number chosen above plus the hidden-number form from
            // GetDisplayAccountNoMask.
            AddDataRow(toTitle, txtToAccName, new string[] { txtToAccNo }, new string[] { txtToAccHideNumber }, null, null, false, true, toAccountImageSource, null, true, false, false);
            SetToAccountData(toTitle, txtToAccName, txtToAccNo, toAccountImageSource);

            // The reference and biller info block is built only for make-a-pay and push payments.
            if (transaction.TransactionType == TransactionType.TransferMakeAPay || transaction.TransactionType == TransactionType.PushPayment)
            {
                string ref1Label = MakeAPayResources.map_ref1;
                string ref2Label = MakeAPayResources.map_ref2;
                string ref1 = null;
                string ref2 = null;
                string infoLable = null;
                string infoValue = null;
                // # START BILLER INFO #
                string _lvFTH = string.Empty; string _lvSTH = string.Empty; string _lvTTH = string.Empty; string _lvAFTH = string.Empty; string _lvFiTH = string.Empty;
                string _lvFEN = string.Empty; string _lvSEN = string.Empty; string _lvTEN = string.Empty; string _lvAFEN = string.Empty; string _lvFiEN = string.Empty;
                string _lbFTH = string.Empty; string _lbSTH = string.Empty; string _lbTTH = string.Empty; string _lbAFTH = string.Empty; string _lbFiTH = string.Empty;
                string _lbFEN = string.Empty; string _lbSEN = string.Empty; string _lbTEN = string.Empty; string _lbAFEN = string.Empty; string _lbFiEN = string.Empty;
                List<string> infoKey = new List<string>();
                List<string> infoValues = new List<string>();
                // The references stay null when there is no source TransactionEntity.
                if (_transaction != null)
                {
                    ref1 = _transaction.Ref1;
                    ref2 = _transaction.Ref2;
                }
                if (transaction.IsMerchantInfoDisplay)
                {
                    // Merchant label and value are taken in the current language for the separate
                    // row added after the group row.
                    infoLable = _transaction.MerchantInfoLabel(PrinoMex.Current.Language);
                    infoValue = _transaction.MerchantInfo(PrinoMex.Current.Language);
                }
                // Ref1 is added whenever its label resource is non-empty, even with a null value,
                // while ref2 needs a non-blank value; each key is added with its value so the two
                // lists stay aligned.
                if (!string.IsNullOrEmpty(ref1Label))
                {
                    infoKey.Add(ref1Label);
                    infoValues.Add(ref1);
                }
                if (!string.IsNullOrWhiteSpace(ref2))
                {
                    infoKey.Add(ref2Label);
                    infoValues.Add(ref2);
                }
                // The _lv variables receive the five biller labels and the _lb variables the five
                // values, for both languages.
                if (_transaction.HaveOnlineInfo) //BillerInfo
                {
                    _lvFTH = _transaction.BillerInfoLabelTh1;
                    _lvSTH = _transaction.BillerInfoLabelTh2;
                    _lbFTH = _transaction.BillerInfoValueTh1;
                    _lbSTH = _transaction.BillerInfoValueTh2;
                    _lvFEN = _transaction.BillerInfoLabelEn1;
                    _lvSEN = _transaction.BillerInfoLabelEn2;
                    _lbFEN = _transaction.BillerInfoValueEn1;
                    _lbSEN = _transaction.BillerInfoValueEn2;
                    _lvTTH = _transaction.BillerInfoLabelTh3;
                    _lvAFTH = _transaction.BillerInfoLabelTh4;
                    _lbTTH = _transaction.BillerInfoValueTh3;
                    _lbAFTH = _transaction.BillerInfoValueTh4;
                    _lvFiTH = _transaction.BillerInfoLabelTh5;
                    _lbFiTH = _transaction.BillerInfoValueTh5;
                    _lvTEN = _transaction.BillerInfoLabelEn3;
                    _lvAFEN = _transaction.BillerInfoLabelEn4;
                    _lbTEN = _transaction.BillerInfoValueEn3;
                    _lbAFEN = _transaction.BillerInfoValueEn4;
                    _lvFiEN = _transaction.BillerInfoLabelEn5;
                    _lbFiEN = _transaction.BillerInfoValueEn5;
                }

                bool _lang = PrinoMex.Current.Language == "th";

                // Each of the five slots adds its label and value together only when the value is
                // non-empty, so if value 2 is empty but values 1 and 3 are set, the keys run ref1,
                // label1, label3 with values in the same order.
                if (_transaction.HaveOnlineInfo)
                {
                    if (_lang)
                    {
                        if (!string.IsNullOrEmpty(_lbFTH))
                        {
                            infoKey.Add(_lvFTH);
                        }
                        if (!string.IsNullOrEmpty(_lbFTH))
                        {
                            infoValues.Add(_lbFTH);
                        }
                        if (!string.IsNullOrEmpty(_lbSTH))
                        {
                            infoKey.Add(_lvSTH);
                        }
                        if (!string.IsNullOrEmpty(_lbSTH))
                        {
                            infoValues.Add(_lbSTH);
                        }
                        if (!string.IsNullOrEmpty(_lbTTH))
                        {
                            infoKey.Add(_lvTTH);
                        }
                        if (!string.IsNullOrEmpty(_lbTTH))
                        {
                            infoValues.Add(_lbTTH);
                        }
                        if (!string.IsNullOrEmpty(_lbAFTH))
                        {
                            infoKey.Add(_lvAFTH);
                        }
                        if (!string.IsNullOrEmpty(_lbAFTH))
                        {
                            infoValues.Add(_lbAFTH);
                        }
                        if (!string.IsNullOrEmpty(_lbFiTH))
                        {
                            infoKey.Add(_lvFiTH);
                        }
                        if (!string.IsNullOrEmpty(_lbFiTH))
                        {
                            infoValues.Add(_lbFiTH);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(_lbFEN))
                        {
                            infoKey.Add(_lvFEN);
                        }
                        if (!string.IsNullOrEmpty(_lbFEN))
                        {
                            infoValues.Add(_lbFEN);
                        }
                        if (!string.IsNullOrEmpty(_lbSEN))
                        {
                            infoKey.Add(_lvSEN);
                        }
                        if (!string.IsNullOrEmpty(_lbSEN))
                        {
                            infoValues.Add(_lbSEN);
                        }
                        if (!string.IsNullOrEmpty(_lbTEN))
                        {
                            infoKey.Add(_lvTEN);
                        }
                        if (!string.IsNullOrEmpty(_lbTEN))
                        {
                            infoValues.Add(_lbTEN);
                        }
                        if (!string.IsNullOrEmpty(_lbAFEN))
                        {
                            infoKey.Add(_lvAFEN);
                        }
                        if (!string.IsNullOrEmpty(_lbAFEN))
                        {
                            infoValues.Add(_lbAFEN);
                        }
                        if (!string.IsNullOrEmpty(_lbFiEN))
                        {
                            infoKey.Add(_lvFiEN);
                        }
                        if (!string.IsNullOrEmpty(_lbFiEN))
                        {
                            infoValues.Add(_lbFiEN);
                        }
                    }
                }
                // All collected pairs appear together in one grouped row; nothing is added when
                // either list is empty.
                if (infoKey.Count > 0 && infoValues.Count > 0)
                {
                    AddGroupDataRow(infoKey.ToArray(), infoValues.ToArray(), true, true);
                }
                // # END BILLER INFO #

                if (transaction.IsMerchantInfoDisplay && !string.IsNullOrWhiteSpace(infoLable) && !string.IsNullOrWhiteSpace(infoValue))
                {
                    AddDataRow(infoLable, infoValue, null, null, null, null, true, true, null, null, true, false, false);
                }
            }


            string subAmountLabel = TransferResources.result_label_amount;
            // The foreign amount is passed only when both it and the THB amount exist; otherwise
            // the same row is added without it, and with no THB amount no row is added.
            if (txtPaymentAmount != null && txtForeignAmount != null)
            {
                AddDataRow(subAmountLabel, txtPaymentAmount, serviceFeeWithoutUnitList.ToArray(), null, amountTextColor, txtForeignAmount, false, true, null, serviceFeeList.ToArray(), true, false, true);
            }
            else if (txtPaymentAmount != null)
            {
                AddDataRow(subAmountLabel, txtPaymentAmount, serviceFeeWithoutUnitList.ToArray(), null, amountTextColor, null, false, true, null, serviceFeeList.ToArray(), true, false, true);
            }

            // The fifth argument tells the row whether a note row follows it.
            AddRefAndQRCRow(TransferResources.result_label_refno, transaction.RefNo, transaction.QRCimagevalue, TransferResources.scan_for_verify, !string.IsNullOrEmpty(transaction.Memo), true);

            if (!String.IsNullOrEmpty(transaction.Memo))
            {
                AddDataRow(TransferResources.result_label_note, transaction.Memo, null, null, null, null, true, true, null, null, false, false, false);
            }
            // A small QR view is appended to MainContent only when the transaction carries a QR
            // value.
            if (!string.IsNullOrWhiteSpace(transaction.QRCimagevalue))
            {
                MainContent.Children.Add(new SyrorelMiniQRView(transaction.QRCimagevalue, LayoutOptions.Center));
            }
            // A transaction that is already a favorite cannot be added again, so its action is
            // hidden.
            if (isFavorite)
            {
                FavoriteAction.IsVisible = false;
            }

            // Sharing is hidden for auto-debit applications and loan withdrawals.
            if (transaction.TransactionType == TransactionType.ApplyAutoDebit
                || transaction.TransactionType == TransactionType.LoanWithDraw)
            {
                ShareAction.IsVisible = false;
            }
            // Unlike the header check above, this only needs a non-empty service type, so "10"
            // also gets the receipt message; the message falls back to a default text when null.
            if (transaction.EDonation.GetValueOrDefault() && !(transaction.EAIBillerServiceType ?? "").IsNullOrEmpty())
            {
                var _eDonationReceipt = new StackLayout();
                _eDonationReceipt.Margin = new Thickness(30, 30, 28, 5);
                var _lblReveivedle = new Label
                {
                    Text = transaction.EDonationReceiptMsg ?? StringResources.eDonation_Default_msg_receipt,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                _lblReveivedle.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
                _eDonationReceipt.Children.Add(_lblReveivedle);
                // The donation message goes only into the receipt layout, not the on-screen
                // content.
                ReceiptMainContent.Children.Add(_eDonationReceipt);
            }

            // Exactly one of the two done buttons is shown, matching the mode test in
            // setButtonIsEnable.
            if (PrinoMex.Current.IsPushPaymentMode || PrinoMex.Current.IsNotiPaymentMode)
            {
                DoneButton.IsVisible = false;
                DoneButtonNoImage.Text = TransferResources.result_button_done;
                DoneButtonNoImage.Command = new Command(() =>
                {
                    DoneButtonNoImage_Clicked();
                });
            }
            else
            {
                DoneButtonNoImage.IsVisible = false;
                // With no biller display name a generic text is shown; otherwise the name is
                // appended to the back-to-merchant prefix.
                DoneButton.Text = PrinoMex.Current.TransMakeAPayEntity.BtnBillerDisplay.IsNullOrEmptyOrWhiteSpace() ? MakeAPayResources.button_back_merchant_no_biller_name : MakeAPayResources.button_back_merchant + PrinoMex.Current.TransMakeAPayEntity.BtnBillerDisplay;
                DoneButton.ImagePath = PrinoMex.Current.TransMakeAPayEntity.SyrorelLogoPathDIsplay;
                DoneButton.Command = new Command(() =>
                {
                    DoneButton_Clicked();
                });
            }

        }

        /// <summary>
        /// In push payment mode the main page is pushed and the back stack cleared; in notification
        /// payment mode the notifications page is shown instead.
        /// </summary>
        private void DoneButtonNoImage_Clicked()
        {
            if (PrinoMex.Current.IsPushPaymentMode)
            {
                Application.Current.MainPage.Navigation.PushAsync(NavigationUtils.CreateMainPage());
                NavigationUtils.RemoveBackStackAsync();
            }
            else
            {
                NavigationUtils.GotoNotificationsPage();
            }
            // The payment-mode state is cleared after the navigation calls have been started.
            PrinoMex.Current.MAPModeClear();
        }
        private void DoneButton_Clicked()
        {
            // Clears make-a-pay state and closes with a "success" result.
            PrinoMex.Current.MakeAPayClearAndCloseApp("success");
        }

        /// <summary>
        /// Enables or disables whichever done button the constructor left visible, using the same
        /// mode test.
        /// </summary>
        private void setButtonIsEnable(bool _IsEnabled)
        {
            if (PrinoMex.Current.IsPushPaymentMode || PrinoMex.Current.IsNotiPaymentMode)
                DoneButtonNoImage.IsEnabled = _IsEnabled;
            else
                DoneButton.IsEnabled = _IsEnabled;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The layout and save work run on the main thread, so control access and the awaited
            // saves happen there.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The receipt view spans the full width and is at least as tall as the screen, or
                // taller when its content is taller.
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1,
                    Math.Max(ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));
                if (callBack != null)
                {
                    await callBack?.OnAppearing(this, ReceiptView, ReceiptMainContent, ReceiptHeaderLabel, ReceiptTransactionDateLabel,
                    MainFrame, MainImageTransaction, MainContent, HeaderLabel, TransactionDateLabel, MainAction, SaveAction, FavoriteAction, ShareAction);
                }
                // When a save has already succeeded, the button is enabled at once and no new
                // attempts are made.
                setButtonIsEnable(saved);
                if (!saved)
                {
                    // Attempts run after waits of 1, 1 and 2 seconds and stop once saved becomes
                    // true; only the third passes false as its first argument.
                    await Task.Delay(1000);
                    await this.SaveReceipt(true, true);
                    if (!saved)
                    {
                        await Task.Delay(1000);
                        await this.SaveReceipt(true, true);
                        if (!saved)
                        {
                            await Task.Delay(2000);
                            await this.SaveReceipt(false, true);
                        }
                    }
                    // The button is enabled after the attempts whether or not any of them set
                    // saved.
                    setButtonIsEnable(true);
                }
            });
        }

        public void AddAmountRow(string txtHeaderData, string txtAmount, string txtUnit, string[] detail, Color? detailTextColor = null)
        {
            // Amount and unit are joined with one space, so "1,234.50" and "THB" give "1,234.50
            // THB".
            MainContent.Children.Add(new SyrorelResultView(txtHeaderData, $"{txtAmount} {txtUnit}", detail, detailTextColor, "Style-Label-MainBodyBold", null, null));
        }


        public void SetFromAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            // Showing the grid here means one call to either setter is enough to make the from/to
            // area visible.
            FromToGrid.IsVisible = true;
            FromLabel.Text = label; 
            FromAccNameLabel.Text = accName;
            FromAccNoLabel.Text = accNo;
            FromAccImage.Source = imageSource;
        }

        public void SetToAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            FromToGrid.IsVisible = true;
            ToLabel.Text = label;
            ToAccNameLabel.Text = accName;
            ToAccNoLabel.Text = accNo;
            ToAccImage.Source = imageSource;
            // The fallback image is always the shop image, whatever source was passed for
            // ToAccImage.
            ToAccImageDefaul.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png");
        }
    }
}
