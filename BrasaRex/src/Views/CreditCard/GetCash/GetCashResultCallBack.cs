/*
 * Fills the transfer result screen and its receipt layout for a credit-card get-cash transaction,
 * acting as the callback that the shared TransferResultPage invokes. OnLoadFormAction reads
 * page._transaction and builds rows in a fixed order: from account, to account, amount, then
 * either the installment period or the interest fee, then dates, reference and, for installments,
 * one or two plan blocks. Rows go through AddDataRow, which can target the screen layout, the
 * receipt layout or both. Section titles go through AddDataRowHeader. The two account image
 * sources given to the constructor are passed to the page for the from and to headers.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.CreditCard.PayBill;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.CreditCard.GetCash
{
    /// <summary>
    /// Result-page callback for get-cash; it holds no transaction state of its own and reads
    /// everything from the page passed in.
    /// </summary>
    public class GetCashResultCallBack : ITransferResultPage
    {
        /// <summary>
        /// Image shown beside the source card on the result page, forwarded unchanged through
        /// SetFromAccountData.
        /// </summary>
        public ImageSource _fromAccountImageSource;
        /// <summary>
        /// Image for the beneficiary account, forwarded through SetToAccountData.
        /// </summary>
        public ImageSource _toAccountImageSource;

        public GetCashResultCallBack(ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            this._fromAccountImageSource = fromAccountImageSource;
            this._toAccountImageSource = toAccountImageSource;
        }
        /**
        *  Execute onLoadForm Action From CallBack CallBack
        */
        public void OnLoadFormAction(TransferResultPage page,
           AbsoluteLayout ReceiptView,
           StackLayout ReceiptMainContent,
           Label ReceiptHeaderLabel,
           Label ReceiptTransactionDateLabel,
           CustomFrame MainFrame,
           Image MainImageTransaction,
           StackLayout MainContent,
           Label MainHeaderLabel,
           Label MainTransactionDateLabel,
           AbsoluteLayout MainAction,
           AbsoluteLayout SaveAction,
           AbsoluteLayout FavoriteAction,
           AbsoluteLayout ShareAction
       )
        {
            // The transaction is taken from the page, so the page must have it set before this
            // callback runs.
            var txn = page._transaction;

            // The screen header and the receipt header get the same success text.
            MainHeaderLabel.Text = CreditCardResources.GetCash_result_transfer_successful;
            ReceiptHeaderLabel.Text = CreditCardResources.GetCash_result_transfer_successful;


            // The main action area is hidden for get-cash results.
            MainAction.IsVisible = false;
            // The date labels are filled only when TranDateTime has a value; otherwise they keep
            // whatever text they already had.
            if (txn.TranDateTime != null)
            {
                MainTransactionDateLabel.Text = ((DateTime)txn.TranDateTime).ToDateTimeStringFormat(true, false, 0, false);
                ReceiptTransactionDateLabel.Text = ((DateTime)txn.TranDateTime).ToDateTimeStringFormat(true, false, 0, false);
            }

            // Thai names are used only when the language is exactly "th"; every other language
            // falls back to the English names.
            var FrAccName = PrinoMex.Current.Language == "th" ? txn.FrAccNameTH : txn.FrAccNameEN;
            var ToAccName = PrinoMex.Current.Language == "th" ? txn.ToAccNameTH : txn.ToAccNameEN;

            var isShowFrAccountDetail = true;
            // With no from-name, the masked card number becomes the name, and the detail line is
            // dropped so the number does not appear twice.
            if (string.IsNullOrEmpty(FrAccName))
            {
                isShowFrAccountDetail = false;
                FrAccName = Services.AccountUtils.GetTypeMaskAccount(txn.FrAccNo);
            }

            if (isShowFrAccountDetail)
            {
                // addScreen is false, so this row goes only into the receipt; the on-screen
                // version goes to the page through SetFromAccountData.
                AddDataRow(ReceiptMainContent, MainContent, TransferResources.result_label_from, FrAccName, new[] { Services.AccountUtils.GetTypeMaskAccount(txn.FrAccNo) }, new Thickness(20, 17, 20, 0), false);
                page.SetFromAccountData(TransferResources.result_label_from, FrAccName, Services.AccountUtils.GetTypeMaskAccount(txn.FrAccNo), _fromAccountImageSource);
            }
            else
            {
                AddDataRow(ReceiptMainContent, MainContent, TransferResources.result_label_from, FrAccName, null, new Thickness(20, 17, 20, 0), false);
                page.SetFromAccountData(TransferResources.result_label_from, FrAccName, null, _fromAccountImageSource);
            }

            // On the receipt the to-row shows the bank name and the masked account number as
            // details. The screen copy below uses GetDisplayAccountNo instead.
            AddDataRow(ReceiptMainContent, MainContent, TransferResources.result_label_to, ToAccName, new[] { txn.ToBankName, Services.AccountUtils.GetTypeMaskAccount(txn.ToAccNo) }, null, false);
            page.SetToAccountData(TransferResources.result_label_to, ToAccName, Services.AccountUtils.GetDisplayAccountNo(txn.ToAccNo), _toAccountImageSource);

            // The receipt joins the amount and currency into one string, while the page's amount
            // row takes them separately.
            AddDataRow(ReceiptMainContent, MainContent, TransferResources.result_label_amount, txn.Amount.ToDisplayAmount() + " " + StringResources.default_currency_THB, null, null, false);
            page.AddAmountRow(TransferResources.result_label_amount, txn.Amount.ToDisplayAmount(), StringResources.default_currency_THB, null);

            if (txn.TransactionType == TransactionType.ZENVAROGetCashInstallment)
            {
                // Installment transactions show the term here, built as the term text followed by
                // the month label; revolving transactions show the interest fee instead.
                AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_installment_period, txn.TotalTerm + " " + CreditCardResources.GetCash_label_month); // ระยะเวลาผ่อนชำระ (เดือน)
            }
            else
            {

                // A null ToInterest shows as "0.00%"; for example, 1.5 is formatted as "1.50%".
                AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_interest_fee, (txn.ToInterest ?? 0.00m).ToString("0.00") + "%"); // จำนวนดอกเบี้ย
            }

            AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_transfer_date, txn.StartDate.ToDateStringFormat()); // วันที่ทำรายการ
            AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_due_date, txn.DueDate.ToDateStringFormat()); // วันที่ถึงกำหนดชำระ
            AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_reference_no, txn.RefNo);

            // Plan blocks appear only for installment transactions. Step 1 is always added, and
            // step 2 only when InstallmentList has at least two entries.
            if (txn.TransactionType == TransactionType.ZENVAROGetCashInstallment)
            {

                string InterestRatePerM1 = "0.00";
                string InterestRatePerY1 = "0.00";
                string Term1 = "2";
                string InstallmentAmount1 = "2,000";

                string InterestRatePerM2 = "0.00";
                string InterestRatePerY2 = "0.00";
                string Term2 = "2";
                string InstallmentAmount2 = "2,000";

                // The first installment entry overrides the preset strings only when the list
                // exists and is not empty. A null InstallmentAmount is displayed as a zero amount.
                if (txn.InstallmentList != null && txn.InstallmentList.Count > 0)
                {
                    InterestRatePerM1 = txn.InstallmentList[0].InterestRatePerM;
                    InterestRatePerY1 = txn.InstallmentList[0].InterestRatePerY;
                    Term1 = txn.InstallmentList[0].Term;
                    InstallmentAmount1 = (txn.InstallmentList[0].InstallmentAmount ?? 0.00m).ToDisplayAmount();
                }

                // The 30-unit top margin separates each plan block from the rows above it.
                AddDataRowHeader(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_installment_step_1, new Thickness(0, 30, 0, 0));
                // The monthly rate is added with an explicit margin; the rows after it use the
                // default call.
                AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_interest_rate_fee, InterestRatePerM1 + CreditCardResources.GetCash_label_percent_by_month, null, new Thickness(20, 10, 20, 0));  // อัตราดอกเบี้ย (ต่อเดือน)
                AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_interest_rate_fee, InterestRatePerY1 + CreditCardResources.GetCash_label_percent_by_year); // อัตราดอกเบี้ย (ต่อปี)
                AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_installment_period, Term1 + " " + CreditCardResources.GetCash_label_month); // ระยะเวลาผ่อนชำระ (เดือน)
                AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_monthly_installment, InstallmentAmount1 + " " + StringResources.Baht); //ยอดผ่อนชำระต่อเดือน

                // The second block is built only inside this check, so a one-entry list shows just
                // step 1.
                if (txn.InstallmentList != null && txn.InstallmentList.Count > 1)
                {
                    InterestRatePerM2 = txn.InstallmentList[1].InterestRatePerM;
                    InterestRatePerY2 = txn.InstallmentList[1].InterestRatePerY;
                    Term2 = txn.InstallmentList[1].Term;
                    InstallmentAmount2 = (txn.InstallmentList[1].InstallmentAmount ?? 0.00m).ToDisplayAmount();

                    AddDataRowHeader(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_installment_step_2, new Thickness(0, 30, 0, 0));
                    AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_interest_rate_fee, InterestRatePerM2 + CreditCardResources.GetCash_label_percent_by_month, null, new Thickness(20, 10, 20, 0));  // อัตราดอกเบี้ย (ต่อเดือน)
                    AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_interest_rate_fee, InterestRatePerY2 + CreditCardResources.GetCash_label_percent_by_year); // อัตราดอกเบี้ย (ต่อปี)
                    AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_installment_period, Term2 + " " + CreditCardResources.GetCash_label_month); // ระยะเวลาผ่อนชำระ (เดือน)
                    AddDataRow(ReceiptMainContent, MainContent, CreditCardResources.GetCash_label_monthly_installment, InstallmentAmount2 + " " + StringResources.Baht); //ยอดผ่อนชำระต่อเดือน
                }
            }
        }

        /**
        *  Execute onAppearing Action From CallBack CallBack
        */
        public Task OnAppearing(TransferResultPage page,
            AbsoluteLayout ReceiptView,
            StackLayout ReceiptMainContent,
            Label ReceiptHeaderLabel,
            Label ReceiptTransactionDateLabel,
            CustomFrame MainFrame,
            Image MainImageTransaction,
            StackLayout MainContent,
            Label MainHeaderLabel,
            Label MainTransactionDateLabel,
            AbsoluteLayout MainAction,
            AbsoluteLayout SaveAction,
            AbsoluteLayout FavoriteAction,
            AbsoluteLayout ShareAction
        )
        {
            // Nothing happens on appearing; it returns an already-completed task.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Adds one label and value row to the screen layout and/or the receipt layout; both
        /// default to true. objData is applied as the screen row's Margin only when it is a
        /// Thickness, and any other value is ignored. The receipt row never takes a margin, and
        /// detail is passed unchanged to both views, so null means no detail lines.
        /// </summary>
        public void AddDataRow(StackLayout ReceiptMainContent, StackLayout MainContent, string txtHeaderData, string txtData, string[] detail = null, object objData = null, bool addScreen = true, bool addReceipt = true)
        {
            if (addScreen)
            {
                Thickness margin = new Thickness(20, 10, 20, 0);
                if (objData != null && objData is Thickness)
                {
                    margin = (Thickness)objData;
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detail) { Margin = margin });
                }
                else
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detail));
                }
            }

            if (addReceipt)
            {
                ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detail) { });
            }
        }

        /// <summary>
        /// Adds the same title text to both layouts, centred with the SubBody style on screen and
        /// MainBody style on the receipt. Both style keys must exist in the application resources.
        /// </summary>
        public void AddDataRowHeader(StackLayout ReceiptMainContent, StackLayout MainContent, string txtData, Thickness margin)
        {
            MainContent.Children.Add(new Label { Text = txtData, Margin = margin, Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"], HorizontalTextAlignment = TextAlignment.Center });
            ReceiptMainContent.Children.Add(new Label { Text = txtData, Margin = margin, Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBody"] });
        }
    }
}
