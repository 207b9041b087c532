/*
 * Builds a confirmation screen for a debenture subscription from one TransactionAssetEntity. The
 * constructor appends labelled rows to layoutMain in a fixed order: a from/to arrow, amount with
 * fee, units, interest account, reference number, transaction date and an optional memo. Next
 * opens a PIN entry page that is given a DebentureConfirmPinCallback. Back, whether from the
 * on-screen button or the system, asks whether to cancel the reservation. On yes it calls
 * DebentureReserveCancel off the UI thread and returns to DebentureAssetListPage. Both actions run
 * their work inside DebentureHelper.SafeMutipleClickAction.
 */
using System;
using System.Globalization;
using System.Resources;
using BrasaRex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Enums;
using BrasaRex.DTO;
using BrasaRex.Controllers;
using BrasaRex.Views.Custom;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using BrasaRex.SAL;
using BrasaRex.Exceptions;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureSubscriptionConfirmPage : ContentPage
    {
        /// <summary>
        /// Each Add...Section call appends to layoutMain, so the order of these calls is the
        /// top-to-bottom order of rows on screen. Reordering the calls moves the rows.
        /// </summary>
        public DebentureSubscriptionConfirmPage(TransactionAssetEntity transactionAsset)
        {
            InitializeComponent();
            // Hides the navigation bar for this page, so leaving the page goes through
            // btnBack_Clicked or OnBackButtonPressed rather than a bar back arrow.
            NavigationPage.SetHasNavigationBar(this, false);

            AddFromToSection(transactionAsset);
            AddAmountSection(transactionAsset);
            AddUnitSection(transactionAsset);
            AddRedeemAccountSection(transactionAsset);
            AddRefNoSection(transactionAsset);
            AddTransactionDateSection(transactionAsset);
            AddMemoSection(transactionAsset);
        }

        private void btnNext_Clicked(object sender, EventArgs e)
        {
            DebentureHelper.SafeMutipleClickAction(async () =>
            {
                // The page does not wait for or read the PIN result itself. Whatever follows PIN
                // entry goes through this callback object handed to the PIN page.
                var pinCallback = new DebentureConfirmPinCallback();

                // Arguments are passed positionally: back label, PIN title, an empty string, the
                // callback and the PIN flow, then nulls and three false flags left as they stand.
                var confirmOTBPage = new ConfirmOTPNewPage(
                    StringResources.button_back,
                    StringResources.OTPBox_Pin,
                    "",
                    pinCallback,
                    SyrorelOTPBox.OTPFlow.PIN,
                    null,
                    null,
                    false,
                    false,
                    false);

                // The PIN page is pushed on top, so this confirm page stays on the navigation
                // stack beneath it.
                await Navigation.PushAsync(confirmOTBPage);
            });
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            // Reuses the system back handler so both back paths show the same cancel prompt. The
            // bool it returns is ignored here.
            OnBackButtonPressed();
        }

        /// <summary>
        /// Returns true at once, which consumes the system back press. The prompt and cancel then
        /// run asynchronously, and the page is left only when the user confirms, through PopToPage.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            DebentureHelper.SafeMutipleClickAction(async () =>
            {
                // DisplayAlert resolves to true when the accept button, the yes-cancel-reserve
                // text, is chosen, and to false for the no button.
                var response = await DisplayAlert("", DebentureResources.cancel_reserve_warning_message, DebentureResources.button_yes_cancel_reserve, DebentureResources.button_no_cancel_reserve);

                if (response)
                {
                    // The waiting sign is shown only after the user agrees to cancel, not while
                    // the alert is open.
                    FullWaitingSign.ShowWaitingSign(this);
                    try
                    {
                        // The cancel call runs on the thread pool and its result is discarded. If
                        // it throws, PopToPage is skipped, the finally still clears the sign, and
                        // the exception leaves the lambda.
                        await Task.Run(() =>
                        {
                            return PrinoMex.Current.Connection.DebentureReserveCancel();
                        });

                        // Pops back to the existing DebentureAssetListPage, removing this page and
                        // any pages above that list page.
                        await NavigationUtils.PopToPage<DebentureAssetListPage>(Navigation);
                    }
                    finally
                    {
                        // The waiting sign is removed after navigation, and also when the cancel
                        // call or the pop throws.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
            });

            return true;
        }

        private void AddFromToSection(TransactionAssetEntity transactionAsset)
        {
            // The local functions capture transactionAsset and build the two halves of the arrow
            // row.
            SYRORELConfirmView CreateFromview()
            {
                // The bank logo comes from the fixed code "025", not from any field of the
                // transaction.
                var imgBankLogo = AccountUtils.GetCircleBankImageSource("025");
                string fromAccName;
                // Uses the account name for the current language, falling back to the other
                // language when it is blank. For example, with language "en" and a whitespace-only
                // FrAccNameEN, the Thai name is shown.
                if (PrinoMex.Current.Language == "th")
                {
                    fromAccName = string.IsNullOrWhiteSpace(transactionAsset.FrAccNameTH) ?
                                                        transactionAsset.FrAccNameEN : transactionAsset.FrAccNameTH;
                }
                else
                {
                    fromAccName = string.IsNullOrWhiteSpace(transactionAsset.FrAccNameEN) ?
                                                        transactionAsset.FrAccNameTH : transactionAsset.FrAccNameEN;
                }
                var fromAccNo = transactionAsset.FrAccNo;

                var automationIds = new SYRORELConfirmViewAutomationId
                {
                    LabelHeaderAutomationId = "lblFrom_debenture" ,
                    LabelDataAutomationId = "lblFromAccName_debenture" ,
                    LabelDetailAutomationId = new string[] {
                        "lblFromAccNo_debenture"
                    }
                };

                // The account number is the single detail line under the name.
                return new SYRORELConfirmView(imgBankLogo, TransferResources.confirm_label_from, fromAccName, new string[] { fromAccNo },
                                          20, 0, true, null, false, 0, automationIds, 30, 30, false, null);
            }

            SYRORELConfirmView CreateToView()
            {
                // The set code is shown as the main text and the set description as the one detail
                // line.
                var code = transactionAsset.ToSetCode;
                var name = transactionAsset.ToSetDesc;

                var automationIds = new SYRORELConfirmViewAutomationId
                {
                    LabelHeaderAutomationId = "lblDebenture_debenture",
                    LabelDataAutomationId = "lblSetCode_debenture",
                    LabelDetailAutomationId = new string[] {
                        "lblSetCodeDesc_debenture"
                    }
                };

                // The image is loaded from an embedded resource by its full resource name, so
                // renaming or moving the file breaks the lookup.
                var imgCircleMF = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png");
                return new SYRORELConfirmView(imgCircleMF, DebentureResources.debenture_name, code, new string[] { name },
                                          0, 0, true, null, true, 0, automationIds, 30, 30, false, null);
            }

            var fromView = CreateFromview();
            var toView = CreateToView();

            // Both halves go into one SYRORELConfirmArrow, which is added as a single child of
            // layoutMain.
            layoutMain.Children.Add(new SYRORELConfirmArrow(fromView, toView, 0, 0));
        }

        private void AddAmountSection(TransactionAssetEntity transactionAsset)
        {
            // Two decimals with group separators, formatted through DebentureHelper.EngCultureInfo
            // rather than the device culture. With comma grouping, 1234.5 becomes 1,234.50, and
            // the THB label follows after a space.
            var txtAmount = String.Format(DebentureHelper.EngCultureInfo, "{0:N2}", transactionAsset.Amount) + " " + TransferResources.transfer_thb;
            // A null fee is shown as 0.00. The {amount} and {currency} placeholders in the
            // resource pattern are replaced by plain string substitution, and the result is
            // prefixed with "+".
            var txtFee = "+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", String.Format(DebentureHelper.EngCultureInfo, "{0:N2}", transactionAsset.TransferFee ?? 0.0m)).Replace("{currency}", TransferResources.transfer_thb);
            Color? feeColor = null;
            // The fee line gets the StrawberryColor resource only when the fee is above zero. A
            // null or zero fee leaves feeColor null, keeping the view's default.
            if ((transactionAsset.TransferFee ?? 0) > 0)
            {
                feeColor = (Color)Application.Current.Resources["StrawberryColor"];
            }

            var automationIds = new SYRORELConfirmViewAutomationId
            {
                LabelHeaderAutomationId = "lblAmountHeader_debenture",
                LabelDataAutomationId = "lblAmount_debenture",
                LabelDetailAutomationId = new string[] {
                    "lblFee_debenture"
                }
            };

            layoutMain.Children.Add(new SYRORELConfirmView(
                                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                                        DebentureResources.debenture_money_amount,
                                        txtAmount,
                                        new string[] { txtFee },
                                        13,
                                        0,
                                        true,
                                        feeColor,
                                        false,
                                        0,
                                        automationIds,
                                        30,
                                        30,
                                        false,
                                        null));
        }

        private void AddUnitSection(TransactionAssetEntity transactionAsset)
        {
            // Units use four decimals, so 10 becomes 10.0000, followed by the unit label.
            var txtUnit = String.Format(DebentureHelper.EngCultureInfo, "{0:N4}", transactionAsset.Unit) + " " + MutualFundResources.Unit;

            var automationIds = new SYRORELConfirmViewAutomationId
            {
                LabelHeaderAutomationId = "lblUnitHeader_debenture",
                LabelDataAutomationId = "lblUnit_debenture"
            };

            // This row has no icon and no detail lines, so only header and data ids are set.
            layoutMain.Children.Add(new SYRORELConfirmView(null, DebentureResources.debenture_unit, txtUnit, null,
                                                       13, 0, true, null, false, 0, automationIds, 30, 30, false, null));
        }

        private void AddRedeemAccountSection(TransactionAssetEntity transactionAsset)
        {
            // The account number is shown exactly as stored, with no name lookup or formatting.
            var redeemAccNo = transactionAsset.RedeemAccNo;

            var automationIds = new SYRORELConfirmViewAutomationId
            {
                LabelHeaderAutomationId = "lblRedeemAccountHeader_debenture",
                LabelDataAutomationId = "lblRedeemAccount_debenture"
            };

            layoutMain.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.MutualFund.passbook.png"), DebentureResources.account_for_receiving_interest, redeemAccNo, null,
                                                       13, 0, true, null, false, 0, automationIds, 30, 30, false, null));
        }

        private void AddRefNoSection(TransactionAssetEntity transactionAsset)
        {
            // The reference number is shown exactly as stored.
            var refNo = transactionAsset.RefNo;

            var automationIds = new SYRORELConfirmViewAutomationId
            {
                LabelHeaderAutomationId = "lblRefNoHeader_debenture",
                LabelDataAutomationId = "lblRefNo_debenture"
            };

            layoutMain.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.confirm_label_refno, refNo, null,
                                                       13, 0, true, null, false, 0, automationIds, 30, 30, false, null));
        }

        private void AddTransactionDateSection(TransactionAssetEntity transactionAsset)
        {
            // Falls back to the current device time when TranDateTime is null or does not parse.
            var transDate = DateTime.Now;
            if (transactionAsset.TranDateTime != null)
            {
                DateTime transactionDate;
                // Parsing needs exactly an eight-digit year-month-day, one space, then a six-digit
                // 24-hour time. Any other shape, including an empty string, fails and keeps the
                // fallback.
                var status = DateTime.TryParseExact(transactionAsset.TranDateTime,
                    "yyyyMMdd HHmmss",
                    DebentureHelper.EngCultureInfo,
                    DateTimeStyles.None,
                    out transactionDate);
                if (status)
                {
                    transDate = transactionDate;
                }
            }

            // Formatting is delegated to the ToDateTimeStringFormat extension with these flags.
            string dateResult = transDate.ToDateTimeStringFormat(true, false, 0, false);

            var automationIds = new SYRORELConfirmViewAutomationId
            {
                LabelHeaderAutomationId = "lblTransDateHeader_debenture",
                LabelDataAutomationId = "lblTransDate_debenture"
            };

            layoutMain.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.confirm_label_transaction_date, dateResult, null,
                                                       13, 20, true, null, false, 0, automationIds, 30, 30, false, null));
        }

        private void AddMemoSection(TransactionAssetEntity transactionAsset)
        {
            var automationIds = new SYRORELConfirmViewAutomationId
            {
                LabelHeaderAutomationId = "lblMemoHeader_debenture",
                LabelDataAutomationId = "lblMemo_debenture"
            };

            // The memo row is added only for a non-empty memo. Otherwise the date row is the last
            // row on the page.
            if (transactionAsset.Memo.IsNullOrEmpty() == false)
            {
                layoutMain.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), TransferResources.confirm_label_note, transactionAsset.Memo, null,
                                                           0, 0, true, null, false, 0, automationIds, 30, 30, false, null));
            }
        }
    }
}
