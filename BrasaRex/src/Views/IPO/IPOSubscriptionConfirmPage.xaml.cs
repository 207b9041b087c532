/*
 * Builds a read-only confirmation screen for an IPO subscription from a single
 * TransactionAssetEntity, then either hands off to PIN entry or cancels the reservation. The
 * constructor appends sections to layoutMain one after another, so the order of the Add calls is
 * the order they appear on screen: from/to block, amount with fee, units, receiving account,
 * reservation number, reference number, transaction date, then an optional memo. Next pushes a PIN
 * confirmation page carrying a new IPOConfirmPinCallback. Back, whether on-screen or hardware,
 * asks the user to confirm, cancels the reserve on a background task and pops to IPOAssetListPage,
 * showing a waiting sign meanwhile.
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
using BrasaRex.Views.Debenture;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.IPO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPOSubscriptionConfirmPage : ContentPage
    {
        public IPOSubscriptionConfirmPage(TransactionAssetEntity transactionAsset)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Each Add* call appends to layoutMain, so reordering these calls reorders the
            // sections on screen.
            AddFromToSection(transactionAsset);
            AddAmountSection(transactionAsset);
            AddUnitSection(transactionAsset);
            AddRedeemAccountSection(transactionAsset);
            AdReserveNoSection(transactionAsset);
            AddRefNoSection(transactionAsset);
            AddTransactionDateSection(transactionAsset);
            AddMemoSection(transactionAsset);
        }

        private void btnNext_Clicked(object sender, EventArgs e)
        {
            DebentureHelper.SafeMutipleClickAction(async () => {
                var confirmPinParam = new IPOConfirmPinCallback();
                // The page does nothing after the push; whatever follows PIN entry is left to the
                // callback object passed here.
                var confirmOtpPage = new ConfirmOTPNewPage(StringResources.button_back, StringResources.OTPBox_Pin, "", confirmPinParam,
                    SyrorelOTPBox.OTPFlow.PIN);
                await Navigation.PushAsync(confirmOtpPage);
            });
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            // Routes the on-screen back button through the same confirm-and-cancel flow as the
            // hardware button; the returned bool is ignored here.
            OnBackButtonPressed();
        }

        /// <summary>
        /// Returns true at once so the platform does not pop the page itself; the page is only left
        /// after the user confirms and the cancel call completes, and a "no" answer keeps the user
        /// here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            DebentureHelper.SafeMutipleClickAction(async () => {
                // DisplayAlert yields true only for the accept button, the "yes, cancel reserve"
                // text, so the cancel runs only on that choice.
                if (await DisplayAlert("", DebentureResources.cancel_reserve_warning_message
                                         , DebentureResources.button_yes_cancel_reserve
                                         , DebentureResources.button_no_cancel_reserve))
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    try
                    {
                    // The server call runs on a thread-pool thread so the UI thread stays free to
                    // show the waiting sign; its return value is discarded, so the pop below
                    // happens whatever it returns and is skipped only if it throws.
                    await Task.Run(() =>
                    {
                        return PrinoMex.Current.Connection.DebentureReserveCancel();
                    });
                    await NavigationUtils.PopToPage<IPOAssetListPage>(Navigation);
                    }
                    finally
                    {
                        // Also runs when the cancel call or the pop throws.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
            });

            return true;
        }

        private void AddFromToSection(TransactionAssetEntity transactionAsset)
        {
            // Local functions so both views can read transactionAsset directly; they only build
            // views and add nothing to the layout.
            SYRORELConfirmView CreateFromview()
            {
                // The bank icon comes from the fixed code literal, not from any field of
                // transactionAsset.
                var bankImage = AccountUtils.GetCircleBankImageSource("025");
                // Picks the name for the current language and falls back to the other language
                // when it is blank: with Language "th" the Thai name is used unless null or
                // whitespace, otherwise the English one; for any other language the order is
                // reversed. If both are blank, the fallback value is shown as it is.
                var bankFrAccNameTitle = PrinoMex.Current.Language == "th" ? !string.IsNullOrWhiteSpace(transactionAsset.FrAccNameTH) ? transactionAsset.FrAccNameTH : transactionAsset.FrAccNameEN :
                                                                            !string.IsNullOrWhiteSpace(transactionAsset.FrAccNameEN) ? transactionAsset.FrAccNameEN : transactionAsset.FrAccNameTH;
                var frAccNo = transactionAsset.FrAccNo;

                var custontview = new SYRORELConfirmView(imgPath: bankImage, txtHeaderData: TransferResources.confirm_label_from, txtData: bankFrAccNameTitle, detail: new string[] { frAccNo }, marginTop: 20, WidthRequestIcon: 30, HeightRequestIcon: 30
                    , automationId: new SYRORELConfirmViewAutomationId()
                    {
                        LabelHeaderAutomationId = "lblFrom_ipo"
                        ,
                        LabelDataAutomationId = "lblFromAccName_ipo"
                        ,
                        LabelDetailAutomationId = new[] { "lblFromAccNo_ipo" }
                    });

                return custontview;
            }

            SYRORELConfirmView CreateToView()
            {
                var code = transactionAsset.ToSetCode;
                var desc = transactionAsset.ToSetDesc;

                var custontview = new SYRORELConfirmView(Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png")
                    , txtHeaderData: IPOResources.IPO_name, txtData: code, detail: new[] { desc }
                    , automationId: new SYRORELConfirmViewAutomationId()
                    {
                        LabelHeaderAutomationId = "lblDebenture_ipo"
                        ,
                        LabelDataAutomationId = "lblSetCode_ipo"
                        ,
                        LabelDetailAutomationId = new[] { "lblSetCodeDesc_ipo" }
                    });

                return custontview;
            }


            var kaConfirmViewFrom = CreateFromview();
            var kaConfirmViewTo = CreateToView();
            // The arrow block pairs the source account view with the IPO view; it is added as one
            // child, so it stays first in layoutMain.
            var confirmView = new SYRORELConfirmArrow(kaConfirmViewFrom, kaConfirmViewTo, 0);

            layoutMain.Children.Add(confirmView);
        }

        private void AddAmountSection(TransactionAssetEntity transactionAsset)
        {
            // Formatting with DebentureHelper.EngCultureInfo keeps the separators independent of
            // the device culture, e.g. an Amount of 12345.5 shows as "12,345.50" followed by the
            // currency label.
            var amount = string.Format(DebentureHelper.EngCultureInfo, "{0:N2}", transactionAsset.Amount) + " " + TransferResources.transfer_thb;

            // Fills the {amount} and {currency} placeholders of the resource pattern and prefixes
            // "+"; a null TransferFee is shown as "0.00".
            var feeText = "+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format(DebentureHelper.EngCultureInfo, "{0:N2}", transactionAsset.TransferFee ?? 0.0M))
                .Replace("{currency}", TransferResources.transfer_thb);
            Color? feeColor = null;

            // A lifted comparison on a nullable fee is false for null, so only a strictly positive
            // fee turns the detail text to StrawberryColor; null or zero keeps the default color.
            if (transactionAsset.TransferFee > 0)
            {
                feeColor = (Color)Application.Current.Resources["StrawberryColor"];
            }

            
            var customview = new SYRORELConfirmView(
                imgPath: Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                txtHeaderData: DebentureResources.debenture_money_amount,
                txtData: amount,
                detail: new[] { feeText },
                marginTop: 13,
                marginBotton: 0,
                detailTextColor: feeColor,
                WidthRequestIcon: 30, HeightRequestIcon: 30,
                automationId: new SYRORELConfirmViewAutomationId()
                {
                    LabelHeaderAutomationId = "lblAmountHeader_ipo",
                    LabelDataAutomationId = "lblAmount_ipo"
                    ,
                    LabelDetailAutomationId = new[] { "lblFee_ipo" }
                }
                );

            layoutMain.Children.Add(customview);
        }

        private void AddUnitSection(TransactionAssetEntity transactionAsset)
        {
            // A null Unit is treated as zero; the "#,###" pattern groups thousands and shows no
            // decimals, e.g. 1234 becomes "1,234" followed by the unit label.
            string amountStr = transactionAsset.Unit.GetValueOrDefault().ToString("#,###") + " " + MutualFundResources.Unit;
            

            var customview = new SYRORELConfirmView(imgPath: null,
                txtHeaderData: DebentureResources.debenture_unit,
                txtData: amountStr,
                marginTop: 13,
                marginBotton: 0
                , automationId: new SYRORELConfirmViewAutomationId()
                {
                    LabelHeaderAutomationId = "lblUnitHeader_ipo",
                    LabelDataAutomationId = "lblUnit_ipo"
                }
                );

            layoutMain.Children.Add(customview);
        }

        private void AddRedeemAccountSection(TransactionAssetEntity transactionAsset)
        {
            // Despite the variable name this is the receiving account number, shown exactly as
            // stored.
            var amount = transactionAsset.RedeemAccNo;

            var customview = new SYRORELConfirmView(
                imgPath: Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.MutualFund.passbook.png"),
                txtHeaderData: IPOResources.account_for_receiving_interest,
                txtData: amount,
                marginTop: 13,
                marginBotton: 0
                , automationId: new SYRORELConfirmViewAutomationId()
                {
                    LabelHeaderAutomationId = "lblRedeemAccountHeader_ipo",
                    LabelDataAutomationId = "lblRedeemAccount_ipo"
                }
                );

            layoutMain.Children.Add(customview);
        }

        private void AdReserveNoSection(TransactionAssetEntity transactionAsset)
        {
            // The reservation number is shown exactly as stored, with no formatting.
            var amount = transactionAsset.ReserveNo;

            var customview = new SYRORELConfirmView(
                imgPath: Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.MutualFund.collateralDepositForSecurities.png"),
                txtHeaderData: IPOResources.subscription_no_IPO,
                txtData: amount,
                marginTop: 13,
                marginBotton: 0
                , automationId: new SYRORELConfirmViewAutomationId()
                {
                    LabelHeaderAutomationId = "lblReserveNoHeader_ipo",
                    LabelDataAutomationId = "lblReserveNo_ipo"
                }
                );

            layoutMain.Children.Add(customview);
        }

        private void AddRefNoSection(TransactionAssetEntity transactionAsset)
        {
            var refNo = transactionAsset.RefNo;

            var customview = new SYRORELConfirmView(
                imgPath: Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                txtHeaderData: TransferResources.confirm_label_refno,
                txtData: refNo,
                marginTop: 13,
                marginBotton: 0
                , automationId: new SYRORELConfirmViewAutomationId()
                {
                    LabelHeaderAutomationId = "lblRefNoHeader_ipo",
                    LabelDataAutomationId = "lblRefNo_ipo"
                }
                );

            layoutMain.Children.Add(customview);
        }

        private void AddTransactionDateSection(TransactionAssetEntity transactionAsset)
        {
            // Falls back to the current local time when TranDateTime is null or does not match the
            // exact pattern.
            var tranDateTime = DateTime.Now;
            // The string must match "yyyyMMdd HHmmss" exactly: eight date digits, one space, six
            // time digits; any other shape fails TryParseExact and keeps the fallback.
            if (transactionAsset.TranDateTime != null
                && DateTime.TryParseExact(transactionAsset.TranDateTime, "yyyyMMdd HHmmss"
                    , DebentureHelper.EngCultureInfo, System.Globalization.DateTimeStyles.None, out DateTime result))
            {
                tranDateTime = result;
            }

            string tranDateTimeStr = tranDateTime.ToDateTimeStringFormat(true,false,0,false);

            var customview = new SYRORELConfirmView(
                imgPath: Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                txtHeaderData: TransferResources.confirm_label_transaction_date,
                txtData: tranDateTimeStr,
                marginTop: 13,
                marginBotton: 20
                , automationId: new SYRORELConfirmViewAutomationId()
                {
                    LabelHeaderAutomationId = "lblTransDateHeader_ipo",
                    LabelDataAutomationId = "lblTransDate_ipo"
                }
                );

            layoutMain.Children.Add(customview);
        }

        private void AddMemoSection(TransactionAssetEntity transactionAsset)
        {
            var autoamationIds = new SYRORELConfirmViewAutomationId()
            {
                LabelHeaderAutomationId = "lblMemoHeader_ipo",
                LabelDataAutomationId = "lblMemo_ipo"
            };

            // The memo section is added only when Memo has text; otherwise the page ends with the
            // date section.
            if (transactionAsset.Memo.IsNullOrEmpty() == false)
            {
                layoutMain.Children.Add(new SYRORELConfirmView(
                imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
                txtHeaderData: TransferResources.confirm_label_note,
                txtData: transactionAsset.Memo
                , automationId: autoamationIds
                ));
            }

        }
    }
}
