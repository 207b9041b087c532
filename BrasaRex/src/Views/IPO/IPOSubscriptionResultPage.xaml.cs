/*
 * Code-behind for the result page shown after an IPO subscription, built from one
 * TransactionAssetEntity. The constructor adds each field twice: as a Grid row on the on-screen
 * list (MainContent) and as a receipt row (ReceiptMainContent), with account numbers masked on the
 * receipt. OnAppearing sizes the hidden ReceiptView and starts an automatic save of it to the
 * photo album, with up to three tries. The manual save icon uses the same SaveReceipt path. An
 * Interlocked flag lets only one save run at a time, and two bool fields track whether any save
 * and whether a manual save has succeeded.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Debenture;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.IPO
{
    public partial class IPOSubscriptionResultPage : ContentPage
    {
        #region Position Attributes
        private const double leftMargin = 52;
        private const double rightMaring = 32;
        /// <summary>
        /// Static, so it is computed once from the screen width and shared by every instance. For
        /// example, a 412-wide screen gives (412 - 52 - 32) * 0.4 = 131.2 for the label column of
        /// every result row.
        /// </summary>
        private static readonly double leftColumnWidth = ((SAL.DeviceInfo.Current.ScreenWidth - leftMargin - rightMaring) * 0.4);

        public double LeftColumnWidth
        {
            get
            {
                return leftColumnWidth;
            }
        }
        #endregion

        #region Local Attributes
        private string transDateDisplay;
        public string TransDateDisplay
        {
            set => this.SetProperty(ref transDateDisplay, value);
            get => transDateDisplay;
        }
        private ImageSource accImage;
        public ImageSource AccImage
        {
            set => this.SetProperty(ref accImage, value);
            get => accImage;
        }
        private string accName;
        public string AccName
        {
            set => this.SetProperty(ref accName, value);
            get => accName;
        }
        private string accNo;
        public string AccNo
        {
            set => this.SetProperty(ref accNo, value);
            get => accNo;
        }
        private string setCode;
        public string SetCode
        {
            set => this.SetProperty(ref setCode, value);
            get => setCode;
        }
        private string setCodeDesc;
        public string SetCodeDesc
        {
            set => this.SetProperty(ref setCodeDesc, value);
            get => setCodeDesc;
        }
        private string saveActionText = TransferResources.result_action_save_receipt;
        public string SaveActionText
        {
            set => this.SetProperty(ref saveActionText, value);
            get => saveActionText;
        }
        #endregion

        /// <summary>
        /// Rows are added before the bindable properties are filled, and BindingContext is set last
        /// so that XAML bindings attach to properties that already hold their values.
        /// </summary>
        public IPOSubscriptionResultPage(TransactionAssetEntity billPaymentResult)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            AddAllDataRow(billPaymentResult);

            InitialBindingData(billPaymentResult);

            BindingContext = this;
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the Done button's jump to the
        /// overview page is the only way off this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        #region Button Action

        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.GoToOverviewPage();
        }

        /// <summary>
        /// Clearing isReceiptAlreadySaved forces SaveReceipt to capture the receipt again instead
        /// of reusing an earlier automatic save. Passing quietMode false means a failure shows an
        /// alert.
        /// </summary>
        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            isReceiptAlreadySaved = false;
            await SaveReceipt(false, false);
        }

        #endregion

        #region Override Event

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The receipt view is resized before any capture so the saved image holds all receipt
            // rows. Its height is the larger of the content height and the screen height, at full
            // proportional width. OnAppearing can run again when the page reappears, but the
            // automatic save runs only while no save has succeeded.
            Device.BeginInvokeOnMainThread(async () =>
            {
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, Math.Max(ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));

                if (!isReceiptAlreadySaved)
                {
                    await AutoSaveReceipt();
                }
            });
        }
        #endregion

        /// <summary>
        /// Fills the properties bound in XAML. The transaction time is parsed with the exact
        /// pattern "yyyyMMdd HHmmss" in the English culture. If the value is null or does not
        /// match, the current device time is shown instead.
        /// </summary>
        private void InitialBindingData(TransactionAssetEntity billPaymentResult)
        {
            var tranDateTime = DateTime.Now;
            if (billPaymentResult.TranDateTime != null && DateTime.TryParseExact(billPaymentResult.TranDateTime, "yyyyMMdd HHmmss", DebentureHelper.EngCultureInfo, DateTimeStyles.None, out DateTime timeResult))
            {
                tranDateTime = timeResult;
            }
            TransDateDisplay = tranDateTime.ToDateTimeStringFormat(true, false, 0, false);

            AccImage = AccountUtils.GetCircleBankImageSource("025");
            AccName = GetFromAccName(billPaymentResult);
            AccNo = billPaymentResult.FrAccNo;
            SetCode = billPaymentResult.ToSetCode;
            SetCodeDesc = billPaymentResult.ToSetDesc;
        }

        /// <summary>
        /// Builds every result row in display order. Some rows go only to the receipt (addScreen
        /// false) and some only to the screen (addReceipt false).
        /// </summary>
        private void AddAllDataRow(TransactionAssetEntity billPaymentResult)
        {
            string accountFrom = GetFromAccName(billPaymentResult);
            string fromAccNo = billPaymentResult.FrAccNo.GetValueOrDefault("");
            var fromAccountMask = fromAccNo;
            // A number that already contains an X, in either case, is treated as masked and kept
            // as is. Otherwise the dashes are removed and the digits are masked for the receipt.
            if (fromAccountMask.IndexOf("X", StringComparison.OrdinalIgnoreCase) == -1)
            {
                fromAccountMask = fromAccountMask.Replace("-", "").GetDisplayAccountNoMaskDigit();
            }
            // The source-account row is receipt-only. Its detail holds the raw number, but
            // AddDataRow puts the masked form on the receipt.
            AddDataRow(TransferResources.result_label_from, accountFrom, new string[] { fromAccNo }, new string[] { fromAccountMask }, addScreen: false);

            AddDataRow(IPOResources.IPO_name, billPaymentResult.ToSetCode, new string[] { billPaymentResult.ToSetDesc }, new string[] { billPaymentResult.ToSetDesc }, addScreen: false, isEllipsizeDetailLabel: true);

            // Amounts use the English culture and two decimals. For example, 1234.5 becomes
            // "1,234.50" followed by the currency label, and a null amount shows 0.00.
            string amountData = string.Format(DebentureHelper.EngCultureInfo, "{0:N2}", billPaymentResult.Amount ?? 0.0M) + " " + TransferResources.transfer_thb;
            // The fee line fills the {amount} and {currency} placeholders of the resource pattern
            // and puts a "+" in front. For example, a fee of 15 gives "+" and the pattern with
            // "15.00".
            string amountDetail = "+"
                    + TransferResources.confirm_service_fee_pattern
                        .Replace("{amount}", string.Format(DebentureHelper.EngCultureInfo, "{0:N2}", billPaymentResult.TransferFee ?? 0.0M))
                        .Replace("{currency}", TransferResources.transfer_thb);
            Color? amountDetailColor = null;
            // A null fee compares as not greater than zero, so only a positive fee turns the
            // detail line strawberry-colored. Otherwise GetResultView uses its default gray.
            if (billPaymentResult.TransferFee > 0)
            {
                amountDetailColor = (Color)Application.Current.Resources["StrawberryColor"];
            }
            AddDataRow(DebentureResources.debenture_money_amount, amountData, new string[] { amountDetail }, null, amountDetailColor, automationId: new SYRORELConfirmViewAutomationId
            {
                LabelHeaderAutomationId = "lblAmountHeader_IPO",
                LabelDataAutomationId = "lblAmount_IPO",
                LabelDetailAutomationId = new string[] { "lblFee_IPO" }
            });

            // The "#,###" format turns 1500 into "1,500". A zero or null unit count formats as an
            // empty string, which leaves only the space and the unit label.
            var unit = (billPaymentResult.Unit ?? 0).ToString("#,###") + " " + MutualFundResources.Unit;
            AddDataRow(DebentureResources.debenture_unit, unit, null, null, automationId: new SYRORELConfirmViewAutomationId { LabelHeaderAutomationId = "lblUnitHeader_IPO", LabelDataAutomationId = "lblUnit_IPO" });
            string redeemAccNo = billPaymentResult.RedeemAccNo.GetValueOrDefault("");
            var redeemAccMaskNo = redeemAccNo;
            if (redeemAccMaskNo.IndexOf("X", StringComparison.OrdinalIgnoreCase) == -1)
            {
                redeemAccMaskNo = redeemAccMaskNo.Replace("-", "").GetDisplayAccountNoMaskDigit();
            }
            // The interest-receiving account appears twice: unmasked on screen only (this row) and
            // masked on the receipt only (next row).
            AddDataRow(IPOResources.account_for_receiving_interest, redeemAccNo, null, null, automationId: new SYRORELConfirmViewAutomationId { LabelHeaderAutomationId = "lblRedeemAccountHeader_IPO", LabelDataAutomationId = "lblRedeemAccount_IPO" }, addReceipt: false);
            AddDataRow(IPOResources.account_for_receiving_interest, redeemAccMaskNo, addScreen: false);
            AddDataRow(IPOResources.subscription_no_IPO, billPaymentResult.ReserveNo, null, null, automationId: new SYRORELConfirmViewAutomationId { LabelHeaderAutomationId = "lblSubNoHeader_IPO", LabelDataAutomationId = "lblSubNo_IPO" });
            AddDataRow(TransferResources.confirm_label_refno, billPaymentResult.RefNo, null, null, automationId: new SYRORELConfirmViewAutomationId { LabelHeaderAutomationId = "lblRefNoHeader_IPO", LabelDataAutomationId = "lblRefNo_IPO" });

            var note = new SYRORELConfirmViewAutomationId
            { LabelHeaderAutomationId = "lblMemoHeader_IPO", LabelDataAutomationId = "lblMemo_IPO" };
            // The memo row is added to the screen and the receipt only when a memo is present.
            if (!billPaymentResult.Memo.IsNullOrEmpty())
            {
                AddDataRow(TransferResources.confirm_label_note, billPaymentResult.Memo, automationId: note);
            }
        }

        /// <summary>
        /// Picks the account name in the current app language when the language is "th" and
        /// otherwise in English. When the preferred name is null or whitespace, it falls back to
        /// the other language.
        /// </summary>
        private static string GetFromAccName(TransactionAssetEntity billPaymentResult)
        {
            string accountFrom;
            if (PrinoMex.Current.Language == "th")
            {
                accountFrom = string.IsNullOrWhiteSpace(billPaymentResult.FrAccNameTH) ? billPaymentResult.FrAccNameEN : billPaymentResult.FrAccNameTH;
            }
            else
            {
                accountFrom = string.IsNullOrWhiteSpace(billPaymentResult.FrAccNameEN) ? billPaymentResult.FrAccNameTH : billPaymentResult.FrAccNameEN;
            }

            return accountFrom;
        }

        /// <summary>
        /// Add a data row to this page
        /// </summary>
        /// <param name="txtHeaderData">Header text of the data row</param>
        /// <param name="txtData">Data text of the data row</param>
        /// <param name="detail">Detail lines of the data row</param>
        /// <param name="detailMask">Detail lines on the receipt; if not specified, the detail lines are used</param>
        private void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, Color? detailTextColor = null, bool addScreen = true, bool addReceipt = true, bool isEllipsizeDetailLabel = false, SYRORELConfirmViewAutomationId automationId = null)
        {
            // The receipt shows the same detail lines as the screen unless a separate masked set
            // is passed. With no detail at all, both stay null.
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            if (addScreen)
            {
                MainContent.Children.Add(GetResultView(txtHeaderData, txtData, detail, detailTextColor, "Style-Label-RoboSubBodyMedium", automationId));
            }

            if (addReceipt)
            {
                ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detailMask, null, null, isEllipsizeDetailLabel, false));
            }
        }

        /// <summary>
        /// Builds a two-column Grid: the header label sits in column 0, and the data and detail
        /// lines sit in column 1. It starts with one auto-height row and adds another for each
        /// detail line.
        /// </summary>
        private static Grid GetResultView(string txtHeaderData, string txtData, string[] detail = null, Color? detailTextColor = null, string detailStyleName = "Style-Label-RoboSubBodyMedium", SYRORELConfirmViewAutomationId automationId = null)
        {
            automationId = automationId ?? new SYRORELConfirmViewAutomationId();
            var table = new Grid
            {
                Margin = new Thickness(40, 10, 20, 0),
                ColumnSpacing = 0,
                RowSpacing = 0,
            };

            table.ColumnDefinitions.Add(new ColumnDefinition { Width = leftColumnWidth });
            table.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            table.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Detail lines start just below the data label, or in row 0 beside the header when
            // there is no data text. For example, a data label plus one detail line uses rows 0
            // and 1.
            int detailRowIndex = 0;

            if (!txtHeaderData.IsNullOrEmpty())
            {
                var headerLabel = new Label { Text = txtHeaderData, TextColor = (Color)Application.Current.Resources["WarmGrayColor"], VerticalOptions = LayoutOptions.Start, Margin = new Thickness(0, 2, 10, 0), AutomationId = automationId.LabelHeaderAutomationId };
                headerLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBodyMedium");
                table.Children.Add(headerLabel, 0, 0);
            }
            if (!txtData.IsNullOrEmpty())
            {
                var dataLabel = new Label { Text = txtData, VerticalOptions = LayoutOptions.Start, AutomationId = automationId.LabelDataAutomationId };
                dataLabel.SetDynamicResource(StyleProperty, detailStyleName);
                table.Children.Add(dataLabel, 1, 0);
                detailRowIndex += 1;
            }
            if (detail != null)
            {
                for (int i = 0; i < detail.Length; i++)
                {
                    var detailLine = detail[i];
                    // The default color is set only on the first pass while the color is still
                    // null, so every detail line in the row shares one color.
                    if (detailTextColor == null)
                    {
                        detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    }
                    table.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    // SafeGetLabelDetailAutomationId is given the detail index, so each detail
                    // line can carry its own automation id.
                    var detailLabel = new Label { Text = detailLine, TextColor = detailTextColor.Value, AutomationId = automationId.SafeGetLabelDetailAutomationId(i) };
                    detailLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                    table.Children.Add(detailLabel, 1, detailRowIndex++);
                }
            }

            return table;
        }
        #region Local Method

        /// <summary>
        /// Makes up to three save attempts, waiting 0, 1000 and 2000 ms before attempts 1, 2 and 3.
        /// The first two run quietly and stop the loop once one succeeds.
        /// </summary>
        private async Task AutoSaveReceipt()
        {
            for (int retry = 1; retry <= 3; retry++)
            {
                var retryDelay = 1000 * (retry - 1);
                if (retryDelay > 0)
                {
                    await Task.Delay(retryDelay);
                }

                // The third attempt runs with alerts on, so a failure is reported to the user.
                // DoneButton is then enabled whether or not this save worked.
                if (retry == 3)
                {
                    // On last retry, save receipt regardless undone.
                    await SaveReceipt(false, true);
                    DoneButton.IsEnabled = true;
                }
                else
                {
                    var saveSuccess = await SaveReceipt(true, true);
                    if (saveSuccess)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when a receipt image is known to be saved. It returns false at once,
        /// without touching any state, while another save holds the savingReceipt flag or after a
        /// manual save has already succeeded. When autoSave is false, success also marks the save
        /// as manual and switches the save icon and text to their saved state.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            var saveSuccess = false;
            // Interlocked.Exchange sets the flag to 1 and returns its old value. Only a caller
            // that saw 0 goes on, so two saves never capture at the same time.
            if (Interlocked.Exchange(ref savingReceipt, 1) == 0 && !isReceiptAlreadyManualSaved)
            {
                SaveActionImage.Opacity = 0.6;
                try
                {
                    if (!isReceiptAlreadySaved)
                    {
                        // The capture counts as saved only when the service returns a file name. A
                        // null result leaves the flag false, so the failure branch below runs.
                        var fileName = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                        if (fileName != null)
                        {
                            isReceiptAlreadySaved = true;
                        }
                    }

                    // This also runs when an earlier save already succeeded. In that case nothing
                    // is captured again, but success is still reported and the notification is
                    // shown.
                    if (isReceiptAlreadySaved)
                    {
                        saveSuccess = true;
                        if (!autoSave)
                        {
                            isReceiptAlreadyManualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionText = TransferResources.result_action_saved;
                        }

                        DoneButton.IsEnabled = true;

                        var topNotificationView = TopNotificationView.ShowTopNotification(this, RegisterResources.result_message_screen_saved, null, null);
                        topNotificationView.AutoHide(5000);
                    }
                    else if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the capture are handled like a failed save: an alert appears
                    // unless quietMode is set.
                    _ = ex;
                    if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }

                // This restores the icon and clears the flag after both success and handled
                // failure, so later saves can run.
                SaveActionImage.Opacity = 1;
                Interlocked.Exchange(ref savingReceipt, 0);
            }

            return saveSuccess;
        }

        /// <summary>
        /// The field is assigned and PropertyChanged is raised on every call, even when the value
        /// has not changed. CallerMemberName supplies the name of the property whose setter called
        /// it.
        /// </summary>
        private void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            storage = value;
            OnPropertyChanged(propertyName);
        }

        #endregion

        #region Local Attribute
        /// <summary>
        /// Holds 1 while SaveReceipt is running and 0 otherwise. It is an int so that
        /// Interlocked.Exchange can switch it.
        /// </summary>
        private int savingReceipt = 0;
        private bool isReceiptAlreadySaved = false; // Save already intermediate. (Automatic Save should call after pop DialogAlert)
        private bool isReceiptAlreadyManualSaved = false; // manaul Save already done.
        #endregion
    }
}
