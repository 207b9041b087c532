/*
 * Shows the result of a completed debenture subscription as a set of on-screen rows plus a
 * separate receipt layout, both built from one TransactionAssetEntity. The constructor adds rows
 * to MainContent and ReceiptMainContent, fills the bindable header properties, and only then binds
 * the page to itself. When the page appears, the receipt layout is sized and saved to the photo
 * album automatically, with up to three attempts. The save icon triggers a manual save that shares
 * the same routine. An interlocked flag lets only one save run at a time, and two flags record
 * whether any save or a manual save has succeeded. The hardware back button is blocked, so the
 * Done button is the only way out.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Logic;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureSubscriptionResultPage : ContentPage
    {
        /// <summary>
        /// Side margins in device units; in the code shown they are used only to compute
        /// leftColumnWidth.
        /// </summary>
        private const double leftMargin = 52;
        private const double rightMaring = 32;
        /// <summary>
        /// Width of the label column: 40% of the screen width left after the 52 and 32 side
        /// margins, as on the other result pages.
        /// </summary>
        private static readonly double leftColumnWidth = ((SAL.DeviceInfo.Current.ScreenWidth - leftMargin - rightMaring) * 0.4);
        /// <summary>
        /// Instance accessor for the static column width, so it can be reached through a binding on
        /// this page.
        /// </summary>
        public double LeftColumnWidth
        {
            get { return leftColumnWidth; }
        }

        #region Binding data

        /// <summary>
        /// Backing fields for the bindable properties below; every setter goes through SetProperty,
        /// which raises PropertyChanged even when the value does not change.
        /// </summary>
        private string transDateDisplay;
        private ImageSource accImage;
        private string accName;
        private string accNo;
        private string setCode;
        private string setCodeDesc;

        public string TransDateDisplay
        {
            get { return transDateDisplay; }
            set { SetProperty(ref transDateDisplay, value); }
        }

        public ImageSource AccImage
        {
            get { return accImage; }
            set { SetProperty(ref accImage, value); }
        }

        public string AccName
        {
            get { return accName; }
            set { SetProperty(ref accName, value); }
        }

        public string AccNo
        {
            get { return accNo; }
            set { SetProperty(ref accNo, value); }
        }

        public string SetCode
        {
            get { return setCode; }
            set { SetProperty(ref setCode, value); }
        }

        public string SetCodeDesc
        {
            get { return setCodeDesc; }
            set { SetProperty(ref setCodeDesc, value); }
        }

        /// <summary>
        /// Starts as the save-receipt label and switches to the saved label after a successful
        /// manual save.
        /// </summary>
        private string saveActionText = TransferResources.result_action_save_receipt;
        public string SaveActionText
        {
            get { return saveActionText; }
            set { SetProperty(ref saveActionText, value); }
        }

        #endregion

        /// <summary>
        /// Rows are added before the binding data is set, and BindingContext is assigned last, so
        /// every bound property already holds its value when bindings first read it.
        /// </summary>
        public DebentureSubscriptionResultPage(TransactionAssetEntity billPaymentResult)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            AddAllDataRow(billPaymentResult);

            InitialBindingData(billPaymentResult);

            BindingContext = this;
        }

        /// <summary>
        /// Returning true consumes the back press, so the user cannot go back to the previous page;
        /// DoneButton_Clicked is the exit.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Disable back button
             return true;
        }

        private void DoneButton_Clicked(object sender, System.EventArgs e)
        {
            NavigationUtils.GoToOverviewPage();
        }

        /// <summary>
        /// Clears isReceiptAlreadySaved so a new capture is taken even after an auto-save
        /// succeeded. With quietMode false, a failure shows an alert. With autoSave false, a
        /// success marks the receipt as manually saved and swaps the icon and text. After that,
        /// later calls to SaveReceipt do nothing and return false.
        /// </summary>
        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            isReceiptAlreadySaved = false;
            await SaveReceipt(false, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on the main thread after appearing. The receipt view gets full proportional
            // width and a height equal to the larger of its content height and the screen height,
            // so the capture includes every row. Auto-save is skipped if a save already succeeded,
            // so reappearing does not save the receipt twice.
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


        #region Save Receipt Process

        /// <summary>
        /// savingReceipt is 0 or 1 and is used as a lock through Interlocked.Exchange.
        /// isReceiptAlreadySaved becomes true after any successful capture.
        /// isReceiptAlreadyManualSaved becomes true after a successful manual save and then stops
        /// SaveReceipt from doing anything.
        /// </summary>
        int savingReceipt;
        bool isReceiptAlreadySaved;
        bool isReceiptAlreadyManualSaved;


        /// <summary>
        /// Attempt 1 runs at once, attempt 2 after 1000 ms and attempt 3 after 2000 ms, about 3 s
        /// of waiting in all. The first two attempts are quiet. The last one can show an alert and
        /// enables Done whatever the outcome. A call that finds the lock held returns false and
        /// counts as a failed attempt.
        /// </summary>
        private async Task AutoSaveReceipt()
        {
            for (int tryCount = 1; tryCount <= 3; tryCount++)
            {
                var delayTime = 1000 * (tryCount - 1);
                if (delayTime > 0)
                {
                    // Delay between retry
                    await Task.Delay(delayTime);
                }

                if (tryCount == 3)
                {
                    // Last retry
                    await SaveReceipt(false, true);
                    // Done is enabled even when the last attempt fails, because the back button is
                    // blocked and Done is the only exit.
                    DoneButton.IsEnabled = true;
                    break;
                }
                else if (await SaveReceipt(true, true))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true only when a capture succeeds in this call or has already succeeded earlier.
        /// It returns false when the lock is held, after a manual save, or on failure. quietMode
        /// suppresses failure alerts; autoSave false marks a success as a manual save.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            bool saveSuccess = false;
            // Exchange stores 1 and returns the previous value, so only the caller that saw 0
            // enters the block.
            if (Interlocked.Exchange(ref savingReceipt, 1) == 0 && !isReceiptAlreadyManualSaved)
            {
                // Dims the save icon while saving; the finally block restores full opacity.
                SaveActionImage.Opacity = 0.6f;
                try
                {
                    if (!isReceiptAlreadySaved)
                    {

                        // Renders ReceiptView into the photo album; any non-null returned path
                        // counts as success.
                        var photoAlbumFilepath = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "SampleBank");
                        if (photoAlbumFilepath != null)
                        {
                            isReceiptAlreadySaved = true;
                        }
                    }

                    // This is also true when an earlier call already saved the receipt, so a
                    // repeat call reports success and shows the notification again without
                    // capturing.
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
                        TopNotificationView.ShowTopNotification(this, RegisterResources.result_message_screen_saved).AutoHide();

                    }
                    else if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }


                }
                catch (Exception)
                {
                    // Ignore Error
                    if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }

                }
                finally
                {
                    SaveActionImage.Opacity = 1.0f;
                    // Releases the lock taken above, including after an exception.
                    Interlocked.Exchange(ref savingReceipt, 0);
                }
            }


            return saveSuccess;
        }
        #endregion

        #region InitialBindingData
        /// <summary>
        /// TranDateTime must match "yyyyMMdd HHmmss" exactly, eight date digits, a space and six
        /// time digits, and is parsed with DebentureHelper.EngCultureInfo rather than the device
        /// culture. If the value is null or does not match, the current local time is shown
        /// instead.
        /// </summary>
        private void InitialBindingData(TransactionAssetEntity billPaymentResult)
        {
            DateTime transDate = DateTime.Now;

            DateTime createdTime;
            if (billPaymentResult.TranDateTime != null
                && DateTime.TryParseExact(billPaymentResult.TranDateTime, "yyyyMMdd HHmmss", DebentureHelper.EngCultureInfo,
                    System.Globalization.DateTimeStyles.None, out createdTime))
            {
                transDate = createdTime;
            }

            TransDateDisplay = transDate.ToDateTimeStringFormat();
            AccImage = AccountUtils.GetCircleBankImageSource("025");
            AccName = GetFromAccName(billPaymentResult);
            AccNo = billPaymentResult.FrAccNo;
            SetCode = billPaymentResult.ToSetCode;
            SetCodeDesc = billPaymentResult.ToSetDesc;
        }
        #endregion

        #region AddAllDataRow
        /// <summary>
        /// Rows in order, with where each one appears: from account (receipt only), debenture name
        /// (receipt only), amount and fee (both), units (both), redeem account raw (screen only),
        /// redeem account masked (receipt only), reference number (both), memo (both, only when
        /// non-empty).
        /// </summary>
        private void AddAllDataRow(TransactionAssetEntity billPaymentResult)
        {
            #region From Account
            string fAccName = GetFromAccName(billPaymentResult);
            string fAccNo = billPaymentResult.FrAccNo.GetValueOrDefault("");

            string detail2 = fAccNo;
            // Masking runs only when the number has no 'X' of either case, which treats such
            // values as already masked. Hyphens are removed before masking.
            if (detail2.IndexOf("X", StringComparison.OrdinalIgnoreCase) == -1)
            {
                detail2 = AccountUtils.GetDisplayAccountNoMaskDigit(detail2.Replace("-", ""), TransactionType.None);
            }

            // fAccNo is passed as the detail and detail2 as the receipt mask, but with addScreen
            // false only the masked detail2 is displayed.
            AddDataRow(TransferResources.result_label_from, fAccName,
                new string[] { fAccNo },
                new string[] { detail2 },
                addScreen: false);
            #endregion

            AddDataRow(DebentureResources.debenture_name, billPaymentResult.ToSetCode,
                detail: new string[] { billPaymentResult.ToSetDesc },
                addScreen: false,
                isEllipsizeDetailLabel : true);

            #region Amount/Fee
            // Two decimals with group separators, followed by the currency label, so 1234.5
            // becomes "1,234.50" plus the label; a null amount shows 0.00.
            string amountData = string.Format(DebentureHelper.EngCultureInfo, "{0:N2}", billPaymentResult.Amount ?? 0.0M) + " " + TransferResources.transfer_thb;
            // Fills the {amount} and {currency} placeholders of the fee pattern and prefixes "+".
            // A null fee formats as 0.00.
            string detail3 = $"+{TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format(DebentureHelper.EngCultureInfo, "{0:N2}", billPaymentResult.TransferFee ?? 0.0M)).Replace("{currency}", TransferResources.transfer_thb)}";

            Color? detailColor = null;
            // A null fee makes this lifted comparison false, so the fee line keeps the default
            // detail colour; only a positive fee turns it red.
            if (billPaymentResult.TransferFee > 0)
            {
                detailColor = (Color)Application.Current.Resources["StrawberryColor"];
            }

            AddDataRow(DebentureResources.debenture_money_amount, amountData,
                detail: new string[] { detail3 } ,
                detailTextColor: detailColor, 
                automationId: new SYRORELConfirmViewAutomationId
                {
                    LabelHeaderAutomationId = "lblAmountHeader_debenture",
                    LabelDataAutomationId = "lblAmount_debenture",
                    LabelDetailAutomationId = new[] { "lblFee_debenture" },
                });
            #endregion Amount/Fee
            
            // Unit
            string unitData = string.Format(DebentureHelper.EngCultureInfo, "{0:N4}", billPaymentResult.Unit ?? 0.0M) + " " + MutualFundResources.Unit;
            // Units use four decimals, so 10 is shown as "10.0000" followed by the unit label.
            AddDataRow(DebentureResources.debenture_unit, unitData, automationId: new SYRORELConfirmViewAutomationId
            {
                LabelHeaderAutomationId = "lblUnitHeader_debenture",
                LabelDataAutomationId = "lblUnit_debenture",
            });

            #region RedeemAccountNo
            var rAccountNo = billPaymentResult.RedeemAccNo.GetValueOrDefault("");
            string detailRAccountNo = rAccountNo;
            if (detailRAccountNo.IndexOf("X", StringComparison.OrdinalIgnoreCase) == -1)
            {
                detailRAccountNo = AccountUtils.GetDisplayAccountNoMaskDigit(detailRAccountNo.Replace("-", ""), TransactionType.None);
            }
            // The unmasked redeem account number goes to the screen only, with addScreen left at
            // its default of true.
            AddDataRow(DebentureResources.account_for_receiving_interest, rAccountNo,
                addReceipt: false,
                automationId: new SYRORELConfirmViewAutomationId
                {
                    LabelHeaderAutomationId = "lblRedeemAccountHeader_debenture",
                    LabelDataAutomationId = "lblRedeemAccount_debenture",
                });
            #endregion

            #region To Account
            // The same header with the masked number goes to the receipt only, so the saved image
            // never shows the raw number unless it already contained 'X'.
            AddDataRow(DebentureResources.account_for_receiving_interest, detailRAccountNo,
            detail: null, addScreen: false);
            #endregion

            #region Ref No
            AddDataRow(TransferResources.confirm_label_refno, billPaymentResult.RefNo,
                automationId: new SYRORELConfirmViewAutomationId
                {
                    LabelHeaderAutomationId = "lblRefNoHeader_debenture",
                    LabelDataAutomationId = "lblRefNo_debenture",
                });
            #endregion

            #region Memo
            var automationIdMemo = new SYRORELConfirmViewAutomationId
            {
                LabelHeaderAutomationId = "lblMemoHeader_debenture",
                LabelDataAutomationId = "lblMemo_debenture",
            };
            // Null or empty memos produce no row on either view.
            if (!billPaymentResult.Memo.IsNullOrEmpty())
            {
                AddDataRow(TransferResources.confirm_label_note, billPaymentResult.Memo,
                    automationId: automationIdMemo);
            }
            #endregion
        }
        /// <summary>
        /// For language "th", the Thai name is preferred and the English name is the fallback; for
        /// any other language the order is reversed. The fallback is returned as is, even when it
        /// is null or blank.
        /// </summary>
        private static string GetFromAccName(TransactionAssetEntity billPaymentResult)
        {
            if (PrinoMex.Current.Language == "th")
            {
                if (!string.IsNullOrWhiteSpace(billPaymentResult.FrAccNameTH))
                {
                    return billPaymentResult.FrAccNameTH;
                }
                return billPaymentResult.FrAccNameEN;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(billPaymentResult.FrAccNameEN))
                {
                    return billPaymentResult.FrAccNameEN;
                }
                return billPaymentResult.FrAccNameTH;
            }
        }
        /// <summary>
        /// detailMask defaults to detail, so the receipt shows the same details unless a masked
        /// version is supplied. Text colour and automation ids apply only to the screen row;
        /// ellipsizing applies only to the receipt row.
        /// </summary>
        private void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null,
            Color? detailTextColor = null,
            bool addScreen = true, bool addReceipt = true, bool isEllipsizeDetailLabel = false, SYRORELConfirmViewAutomationId automationId = null)
        {
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }
            if (addScreen)
            {
                MainContent.Children.Add(GetResultView(
                    txtHeaderData: txtHeaderData,
                    txtData: txtData,
                    detail: detail,
                    detailTextColor: detailTextColor,
                    detailStyleName: "Style-Label-RoboSubBodyMedium",
                    automationId: automationId));
            }
            if (addReceipt)
            {
                ReceiptMainContent.Children.Add(new SyrorelReceiptView(
                txtHeaderData: txtHeaderData,
                txtData: txtData,
                detail: detailMask, 
                isEllipsizeDetailLabel: isEllipsizeDetailLabel));
            }
        }

        /// <summary>
        /// Builds a two-column grid whose first column has the fixed leftColumnWidth. The header
        /// goes in column 0, row 0, and the data in column 1, row 0. Detail lines stack in column 1
        /// below the data. For example, data plus two details gives rows 0, 1 and 2. Without data,
        /// the first detail takes row 0.
        /// </summary>
        private static Grid GetResultView(string txtHeaderData, string txtData, string[] detail = null,
         Color? detailTextColor = null,
         string detailStyleName = "Style-Label-RoboSubBodyMedium",
         SYRORELConfirmViewAutomationId automationId = null)
        {
            // An empty automation-id object avoids null checks on every property read below; its
            // ids are simply unset.
            if (automationId == null)
            {
                automationId = new SYRORELConfirmViewAutomationId();
            }

            var layout = new Grid
            {
                Margin = new Thickness(40, 10, 20, 0),
                ColumnSpacing = 0,
                RowSpacing = 0
            };

            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = leftColumnWidth });
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            int detailRow = 0;

            if (!txtHeaderData.IsNullOrEmpty())
            {
                var header = new Label
                {
                    Text = txtHeaderData,
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 2, 10, 0),
                    AutomationId = automationId.LabelHeaderAutomationId
                };
                header.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBodyMedium");
                layout.Children.Add(header, 0, 0);
            }

            if (!txtData.IsNullOrEmpty())
            {
                var data = new Label
                {
                    Text = txtData,
                    VerticalOptions = LayoutOptions.Start,
                    AutomationId = automationId.LabelDataAutomationId
                };
                data.SetDynamicResource(Label.StyleProperty, detailStyleName);
                layout.Children.Add(data, 1, 0);
                detailRow++;
            }

            if (detail != null)
            {
                for (int i = 0; i < detail.Length; i++)
                {
                    var d = detail[i];
                    // When no colour was given, brownish gray is set once on the first detail and
                    // reused for the rest.
                    if (!detailTextColor.HasValue)
                    {
                        detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    }
                    layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var label = new Label
                    {
                        Text = d,
                        TextColor = detailTextColor.Value,
                        AutomationId = automationId.SafeGetLabelDetailAutomationId(i)
                    };
                    label.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
                    layout.Children.Add(label, 1, detailRow++);
                }
            }

            return layout;
        }
        #endregion

        /// <summary>
        /// Always assigns the value and raises PropertyChanged with the calling property's name,
        /// supplied by CallerMemberName, so setters do not pass names.
        /// </summary>
        private void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            storage = value;
            OnPropertyChanged(propertyName);
        }


    }
}
