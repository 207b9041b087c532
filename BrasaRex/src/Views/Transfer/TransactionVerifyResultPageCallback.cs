/*
 * Fills the shared transfer result page for a transaction-verification result, acting as the
 * page's ITransferResultPage handler. OnLoadFormAction starts from the constructor's transaction
 * and switches to the page's own _transaction when that is set. It then sets both headers, hides
 * the action buttons and date labels, and adds page rows for the from and to parties with icons,
 * the reference ID, the date, any non-empty references and the amount. OnAppearing marks the page
 * as saved and hides the four action buttons again each time the page appears.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public class TransactionVerifyResultPageCallback : ITransferResultPage
    {
        /// <summary>
        /// Holds the transaction read by every row. It is set by the constructor and replaced in
        /// OnLoadFormAction when the page carries its own transaction.
        /// </summary>
        private TransactionEntity Transaction;

        public TransactionVerifyResultPageCallback(TransactionEntity txn)
        {
            Transaction = txn;
        }

        public void OnLoadFormAction(TransferResultPage page, AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent,
            Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel, CustomFrame MainFrame,
            Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel,
            AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction)
        {
            MainFrame.Margin = new Thickness(12, 104, 12, 184);

            // When the page has a transaction, it replaces the one passed to the constructor, so
            // every row below reads the page's object.
            if (page._transaction != null)
            {
                Transaction = page._transaction;
            }

            // The main view and the receipt view show the same success text.
            MainHeaderLabel.Text = TransferResources.result_transaction_verify_successful;
            ReceiptHeaderLabel.Text = TransferResources.result_transaction_verify_successful;

            AbsoluteLayout.SetLayoutBounds(MainImageTransaction, new Rectangle(0.5, 87, 60, 60));

            // All four actions and both date labels are hidden. The transaction date appears
            // instead as a data row further down.
            MainAction.IsVisible = false;
            SaveAction.IsVisible = false;
            FavoriteAction.IsVisible = false;
            ShareAction.IsVisible = false;
            MainTransactionDateLabel.IsVisible = false;
            ReceiptTransactionDateLabel.IsVisible = false;

            //Set graphic icon
            ImageSource fromSourceImage = AccountUtils.GetCircleAccountImage(new AccountEntity()
            {
                DisplayAccountNo = (Transaction.FrAccNo ?? "").Replace("-", ""),
                BankCode = Transaction.FrBankCode
            });
            ImageSource toSourceImage = AccountUtils.GetCircleAccountImage(new AccountEntity()
            {
                DisplayAccountNo = (Transaction.ToAccNo ?? "").Replace("-", ""),
                BankCode = Transaction.ToBankCode
            });
            // Without a FrAccType, the bank-based circle image built above is kept. BILLER,
            // CITIZENID, MOBILE and EWALLET map to fixed bundled icons, and AFTAP leaves no image
            // (null). Any other type rebuilds the bank-based image from the account number with
            // dashes removed and the bank code. Example: FrAccNo "123-4-56789-0" is looked up as
            // "1234567890".
            if (Transaction.FrAccType != null)
            {
                if (Transaction.FrAccType == (int)ACCOUNTTYPE.BILLER)
                {
                    fromSourceImage = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_biller.png");
                }
                else if (Transaction.FrAccType == (int)ACCOUNTTYPE.CITIZENID)
                {
                    fromSourceImage = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_citizen_id.png");
                }
                else if (Transaction.FrAccType == (int)ACCOUNTTYPE.MOBILE)
                {
                    fromSourceImage = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
                }
                else if (Transaction.FrAccType == (int)ACCOUNTTYPE.EWALLET)
                {
                    fromSourceImage = ImageSource.FromResource("BrasaRex.Images.Transfer.confirm_ewallet.png");
                }
                else if (Transaction.FrAccType == (int)ACCOUNTTYPE.AFTAP)
                {
                    fromSourceImage = null;
                }
                else
                {
                    fromSourceImage = AccountUtils.GetCircleAccountImage(new AccountEntity()
                    {
                        DisplayAccountNo = (Transaction.FrAccNo ?? "").Replace("-", ""),
                        BankCode = Transaction.FrBankCode
                    });
                }
            }

            // Applies the same type-to-icon mapping as the from side, using the destination type,
            // number and bank code.
            if (Transaction.ToAccType != null)
            {
                if (Transaction.ToAccType == (int)ACCOUNTTYPE.BILLER)
                {
                    toSourceImage = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_biller.png");
                }
                else if (Transaction.ToAccType == (int)ACCOUNTTYPE.CITIZENID)
                {
                    toSourceImage = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_citizen_id.png");
                }
                else if (Transaction.ToAccType == (int)ACCOUNTTYPE.MOBILE)
                {
                    toSourceImage = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
                }
                else if (Transaction.ToAccType == (int)ACCOUNTTYPE.EWALLET)
                {
                    toSourceImage = ImageSource.FromResource("BrasaRex.Images.Transfer.confirm_ewallet.png");
                }
                else if (Transaction.ToAccType == (int)ACCOUNTTYPE.AFTAP)
                {
                    toSourceImage = null;
                }
                else
                {
                    toSourceImage = AccountUtils.GetCircleAccountImage(new AccountEntity()
                    {
                        DisplayAccountNo = (Transaction.ToAccNo ?? "").Replace("-", ""),
                        BankCode = Transaction.ToBankCode
                    });
                }
            }

            // The raw FrAccNo, dashes included, is what gets displayed. Only the image lookup
            // above strips the dashes.
            string fromAccountNumber = Transaction.FrAccNo;
            // Language "en" prefers FrAccNameEN and passes FrAccNameTH to GetValueOrDefault. Every
            // other language prefers the Thai name, with the English name as the argument.
            string fromAccountName = PrinoMex.Current.Language == "en" ?
                        Transaction.FrAccNameEN.GetValueOrDefault(Transaction.FrAccNameTH) :
                        Transaction.FrAccNameTH.GetValueOrDefault(Transaction.FrAccNameEN);

            // Each party reaches the page twice. AddDataRow adds a list row with the name plus the
            // number and bank code as details, and SetFromAccountData receives the same name and
            // number together with the chosen icon.
            page.AddDataRow(TransferResources.result_transaction_verify_from,
                fromAccountName,
                new string[] { fromAccountNumber, Transaction.FrBankCode }, null);
            page.SetFromAccountData(
                TransferResources.result_transaction_verify_from,
                fromAccountName,
                fromAccountNumber,
                fromSourceImage
            );


            string toAccountNumber = Transaction.ToAccNo;
            // Uses the same language rule as the from side: English first only when the language
            // is "en".
            string toAccountName = PrinoMex.Current.Language == "en" ?
                        Transaction.ToAccNameEN.GetValueOrDefault(Transaction.ToAccNameTH) :
                        Transaction.ToAccNameTH.GetValueOrDefault(Transaction.ToAccNameEN);

            page.AddDataRow(TransferResources.result_transaction_verify_to,
                toAccountName,
                new string[] { toAccountNumber, Transaction.ToBankCode }, null);
            page.SetToAccountData(
                TransferResources.result_transaction_verify_to,
                toAccountName,
                toAccountNumber,
                toSourceImage
            );

            page.AddDataRow(TransferResources.result_transaction_verify_ref_id, Transaction.RefNo, null, null, null, null, true, true);

            // A missing TranDateTime falls back to the current time, so the date row is added in
            // every case.
            page.AddDataRow(TransferResources.result_transaction_verify_transaction_date,
                (Transaction.TranDateTime ?? DateTime.Now).ToDateTimeStringFormat(true, false), null, null, null, null, true, true);

            // Each reference row is added only when its value is neither null nor empty. For
            // example, a Ref1 of null or "" adds no row.
            if (!string.IsNullOrEmpty((Transaction.Ref1 ?? ""))) {
                page.AddDataRow(TransferResources.result_transaction_verify_ref_no_1, Transaction.Ref1 ?? "", null, null, null, null, true, true);
            }

            if (!string.IsNullOrEmpty((Transaction.Ref2 ?? ""))) {
                page.AddDataRow(TransferResources.result_transaction_verify_ref_no_2, Transaction.Ref2 ?? "", null, null, null, null, true, true);
            }

            if (!string.IsNullOrEmpty((Transaction.Ref3 ?? ""))) {
                page.AddDataRow(TransferResources.result_transaction_verify_ref_no_3, Transaction.Ref3 ?? "", null, null, null, null, true, true);
            }

            string sLocalAmount = null, sLocalAmountCurrency = null, sAmount = null, sAmountCurrency = null;
            Color? valColor = null;

            // Any code other than "THB", including a null code, takes the foreign branch. There
            // the THB amount is shown as usual and sLocalAmountCurrency adds the local amount with
            // its code. Example: LocalAmountString "35.50" with code "USD" gives "35.50 USD". When
            // LocalAmountString is null, LocalAmount.ToDisplayAmount() supplies the number
            // instead.
            if (Transaction.LocalCurrencyCode != "THB")
            {
                // When ToDisplayAmount returns a number, the N2 format gives two decimals and
                // group separators under the current culture.
                sAmount = string.Format("{0:N2}", Transaction.Amount.ToDisplayAmount());
                sAmountCurrency = TransferResources.history_list_default_currency_thb;
                sLocalAmount = Transaction.LocalAmountString != null ? Transaction.LocalAmountString : Transaction.LocalAmount.ToDisplayAmount();
                sLocalAmountCurrency = sLocalAmount + " " + Transaction.LocalCurrencyCode;
            }
            else
            {
                // For THB only the main amount is set, and sLocalAmountCurrency stays null when
                // passed to AddAmountRow.
                sAmount = string.Format("{0:N2}", Transaction.Amount.ToDisplayAmount());
                sAmountCurrency = TransferResources.history_list_default_currency_thb;
            }

            // A positive TransferFee only changes the amount's color to the StrawberryColor
            // resource. A zero or negative fee leaves valColor null, so AddAmountRow receives no
            // color.
            if (Transaction.TransferFee > (decimal)0)
            {
                valColor = (Color)Application.Current.Resources["StrawberryColor"];
            }
            page.AddAmountRow(TransferResources.result_transaction_verify_amount, sAmount, sAmountCurrency, null, valColor, sLocalAmountCurrency);
        }

        public Task OnAppearing(TransferResultPage page, AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent,
            Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel, CustomFrame MainFrame,
            Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel,
            AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction)
        {
            // Each appearance sets page.saved and hides the four actions again, regardless of what
            // OnLoadFormAction did. The returned task is already complete, so awaiting it does not
            // yield.
            page.saved = true;
            MainAction.IsVisible = false;
            SaveAction.IsVisible = false;
            FavoriteAction.IsVisible = false;
            ShareAction.IsVisible = false;

            return Task.FromResult(true);
        }

        private void AddDataRow(StackLayout ReceiptMainContent, StackLayout MainContent, string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null,
            object objData = null)
        {
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            Thickness margin = new Thickness(40, 10, 20, 0);

            if (objData != null && objData is Thickness)
            {
                margin = (Thickness)objData;

                MainContent.Children.Add(
                       new SyrorelResultView(2, txtHeaderData, txtData, null, detail)
                       {
                           Margin = margin
                       });
            }
            else
            {
                MainContent.Children.Add(
                       new SyrorelResultView(2, txtHeaderData, txtData, null, detail)
                       );
            }

        }

        private void AddDataRow(StackLayout ReceiptMainContent, StackLayout MainContent, string txtHeaderData, string txtData, string txtData2, string[] detail = null, string[] detailMask = null,
            object objData = null)
        {
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            Thickness margin = new Thickness(40, 10, 20, 0);

            if (objData != null && objData is Thickness)
            {
                margin = (Thickness)objData;

                MainContent.Children.Add(
                       new SyrorelResultView(2, txtHeaderData, txtData, txtData2, detail)
                       {
                           Margin = margin
                       });
            }
            else
            {
                MainContent.Children.Add(
                       new SyrorelResultView(2, txtHeaderData, txtData, txtData2, detail)
                       );
            }

        }

        private void AddDataRowHeader(StackLayout ReceiptMainContent, StackLayout MainContent, string txtData, Thickness margin)
        {
            Label lbl = new Label { Text = txtData, Style = (Style)Application.Current.Resources["Style-Label-SubBody"], Margin = margin, HorizontalTextAlignment = TextAlignment.Center };
            MainContent.Children.Add(lbl);
        }
 

    }
}
