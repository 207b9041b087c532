/*
 * Fills the result page shown after a credit card points redemption. OnLoadFormAction reads the
 * transaction from the page, sets the success headers and date, hides the main action, and adds
 * rows for the source card, redeemed item, remaining points and delivery details. Each row goes
 * through AddDataRow, which by default adds one view to the on-screen content and a matching view
 * to the receipt layout, so both show the same data.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.CreditCard.Redeem
{
    /// <summary>
    /// Holds the account and product chosen for the redemption. These supply the card name and
    /// product name that are combined with the transaction result.
    /// </summary>
    public class RedeemResultCallBack : ITransferResultPage
    {
        private DTO.AccountEntity FromAccount;
        private DTO.RedeemProductEntity Product;

        private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;
        public RedeemResultCallBack(DTO.AccountEntity __fromAccount, DTO.RedeemProductEntity __product, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            this.FromAccount = __fromAccount;
            this.Product = __product;
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
        }

        /// <summary>
        /// Runs once when the page loads. OnAppearing does no work, so all rows are built here.
        /// </summary>
        public void OnLoadFormAction(TransferResultPage page, AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent, Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel, CustomFrame MainFrame, Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel, AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction)
        {
            DTO.TransactionEntity tran_result = page._transaction;
            MainHeaderLabel.Text = BrasaRex.Resources.CreditCardResources.Redeem_result_transfer_successful;

            ReceiptHeaderLabel.Text = BrasaRex.Resources.CreditCardResources.Redeem_result_transfer_successful;

            MainAction.IsVisible = false;

            // Without a transaction time, both date labels are left as they were.
            if (tran_result.TranDateTime.HasValue)
            {
                MainTransactionDateLabel.Text = tran_result.TranDateTime.Value.ToDateTimeStringFormat(true);
                ReceiptTransactionDateLabel.Text = tran_result.TranDateTime.Value.ToDateTimeStringFormat(true);
            }

            string temp_from, temp_value_display;
            string[] temp_from_detail = null;

            // The source name falls back from the nickname to the card names. Thai names are tried
            // first when the current language is "th", and English names first otherwise.
            temp_from = this.FromAccount.AccNickName;
            temp_value_display = this.Product.ProductName;
            if (string.IsNullOrEmpty(temp_from))
            {
                if (SAL.PrinoMex.Current.Language == "th")
                    temp_from = this.FromAccount.CardNameTH.GetValueOrDefault(this.FromAccount.CardNameDefaultTH.GetValueOrDefault(this.FromAccount.CardNameEN.GetValueOrDefault(this.FromAccount.CardNameDefaultEN)));
                else
                    temp_from = this.FromAccount.CardNameEN.GetValueOrDefault(this.FromAccount.CardNameDefaultEN.GetValueOrDefault(this.FromAccount.CardNameTH.GetValueOrDefault(this.FromAccount.CardNameDefaultTH)));
            }

            // With no name at all, the masked card number becomes the main text and only the
            // points remain as detail. Otherwise the masked number moves into the detail, above
            // the points.
            if (string.IsNullOrEmpty(temp_from))
            {
                // A null CardPoint is shown as 0. "N0" adds group separators and no decimals; for
                // example, 12345 becomes "12,345" under an English culture.
                temp_from_detail = new string[] { tran_result.CardPoint.GetValueOrDefault(0).ToString("N0") + " " + CreditCardResources.Point };
                temp_from = AccountUtils.GetTypeMaskAccount(tran_result.FrCardNo);
            }
            else
            {
                temp_from_detail = new string[] { AccountUtils.GetTypeMaskAccount(tran_result.FrCardNo), tran_result.CardPoint.GetValueOrDefault(0).ToString("N0") + " " + CreditCardResources.Point };
            }

            AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.Redeem_label_from, temp_from, temp_from_detail, new Thickness(20, 17, 20, 0));
            string temp_amount_detail = "";
            // RewardRefCode "2" selects the format that fills both {point} and {amount}; any other
            // code fills only {point}. With "#,###.##", a CashTotal of 1500.5 shows as "1,500.5"
            // and a zero total as an empty string.
            if (tran_result.RewardRefCode == "2")
            {
                temp_amount_detail = tran_result.Amount.GetValueOrDefault(0.00M).ToString("N0") + " " + CreditCardResources.Redeem_label_unit + " " + CreditCardResources.redeem_format_product_point_amount.Replace("{point}", tran_result.PointUsed.ToString("N0")).Replace("{amount}", tran_result.CashTotal.GetValueOrDefault(0.00M).ToString("#,###.##"));
            }
            else
            {
                temp_amount_detail = tran_result.Amount.GetValueOrDefault(0.00M).ToString("N0") + " " + CreditCardResources.Redeem_label_unit + " " + CreditCardResources.redeem_format_product_point_only.Replace("{point}", tran_result.PointUsed.ToString("N0"));
            }

            AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.Redeem_label_item, temp_value_display, new string[] { temp_amount_detail }, new Thickness(20, 17, 20, 0));
            // Passing null as the detail and no margin gives this row the default spacing.
            AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.Redeem_label_remaining_points, tran_result.PointTotal.ToString("N0") + " " + CreditCardResources.Point, null);
            // The delivery row shows Ref2 as the main text, with Ref3 and then Ref5 as detail
            // lines.
            AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.Redeem_label_delivery_to, tran_result.Ref2, new string[] { tran_result.Ref3, tran_result.Ref5 }, null);
        }

        public Task OnAppearing(TransferResultPage page, AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent, Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel, CustomFrame MainFrame, Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel, AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Adds one data row to the screen, the receipt, or both, as set by addScreen and
        /// addReceipt. objData is used only when it is a Thickness, which then becomes the screen
        /// row's margin; any other value leaves the view's own margin. The receipt view never gets
        /// a margin.
        /// </summary>
        public void AddDataRow(
              StackLayout ReceiptMainContent
            , StackLayout MainContent
            , string txtHeaderData
            , string txtData
            , string[] detail = null
            , object objData = null
            , bool addScreen = true
            , bool addReceipt = true
          )
        {
            if (addScreen)
            {
                Thickness margin = new Thickness(20, 10, 20, 0);
                if (objData != null && objData is Thickness)
                {
                    margin = (Thickness)objData;

                    MainContent.Children.Add(new SyrorelResultView(
                          txtHeaderData
                        , txtData
                        , detail
                        , null
                    )
                    { Margin = margin });
                }
                else
                {
                    MainContent.Children.Add(new SyrorelResultView(
                          txtHeaderData
                        , txtData
                        , detail
                        , null
                    ));
                }
            }


            if (addReceipt)
            {
                //Custom Receipt
                ReceiptMainContent.Children.Add(new SyrorelReceiptView(
                      txtHeaderData
                    , txtData
                    , detail
                ));
            }
        }
        /// <summary>
        /// Adds the same text as a header label to both layouts with one shared margin. The screen
        /// label is centred with the sub-body style, and the receipt label uses the main-body
        /// style; both styles are looked up by key in the application resources.
        /// </summary>
        public void AddDataRowHeader(
              StackLayout ReceiptMainContent
            , StackLayout MainContent
            , string txtData
            , Thickness margin
          )
        {
            MainContent.Children.Add(new Label
            {
                Text = txtData,
                Margin = margin,
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"],
                HorizontalTextAlignment = TextAlignment.Center,
            });

            ReceiptMainContent.Children.Add(new Label
            {
                Text = txtData,
                Margin = margin,
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBody"],
            });
        }
    }
}
