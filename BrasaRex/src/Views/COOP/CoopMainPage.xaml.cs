/*
 * Builds the cooperative menu page and opens a transfer flow for each tapped item. The
 * constructor's three flags decide which pairs of menu items, and their section headers, get an
 * icon and become visible; the history item is shown in every case. Each transaction handler
 * builds a TransferPage that starts and stays at source-account selection, gives it a callback
 * object carrying the transaction type, and pushes it without the tab bar. Only the payment and
 * deposit handlers also record their type in the static trantype field. The loan, withdraw and
 * common-loan handlers show a full-screen waiting sign, pause 200 ms, push the page, then remove
 * the sign.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.COOP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoopMainPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent must run first, because MenuService sets properties on the
        /// XAML-named elements it creates. The flags are independent: for example, (true, false,
        /// false) shows only the borrow and borrow-payment items under the emergency loan header,
        /// plus history.
        /// </summary>
        public CoopMainPage(bool isCoopLoan, bool IsCoopDeposit, bool IsCoopCommonLoan)
        {
            InitializeComponent();
            MenuService(isCoopLoan, IsCoopDeposit, IsCoopCommonLoan);
        }

        /// <summary>
        /// Static, so one value is shared by every instance of this page. It is set only by the
        /// payment and deposit taps; the loan and withdraw taps leave the last value in place.
        /// </summary>
        public static TransactionType trantype;

        /// <summary>
        /// Items whose flag is false are left unchanged here, so their visibility comes from the
        /// XAML.
        /// </summary>
        private async void MenuService(bool isCoopLoan, bool IsCoopDeposit, bool isCoopCommonLoan)
        {
            if (isCoopLoan)
            {
                Borrow.SyrorelCoOpIcon = ImageSource.FromResource("BrasaRex.Images.Coop.BorrowX3.png");
                BorrowPayment.SyrorelCoOpIcon = ImageSource.FromResource("BrasaRex.Images.Coop.BorrowPaymentX3.png");
                Borrow.IsVisible = true;
                BorrowPayment.IsVisible = true;
                headerEmergencyLoan.IsVisible = true;
            }
            if (IsCoopDeposit)
            {
                WithDraw.SyrorelCoOpIcon = ImageSource.FromResource("BrasaRex.Images.Coop.WithDrawX3.png");
                Deposit.SyrorelCoOpIcon = ImageSource.FromResource("BrasaRex.Images.Coop.DepositX3.png");
                WithDraw.IsVisible = true;
                Deposit.IsVisible = true;
                headerDepositCoop.IsVisible = true;
            }
            if (isCoopCommonLoan)
            {
                // Common loan reuses the emergency loan icons, so the two loan sections look the
                // same apart from their headers.
                CommonLoan.SyrorelCoOpIcon = ImageSource.FromResource("BrasaRex.Images.Coop.BorrowX3.png");
                CommonLoanPayment.SyrorelCoOpIcon = ImageSource.FromResource("BrasaRex.Images.Coop.BorrowPaymentX3.png");
                CommonLoan.IsVisible = true;
                CommonLoanPayment.IsVisible = true;
                headerCommonLoan.IsVisible = true;
            }
            History.SyrorelCoOpIcon = ImageSource.FromResource("BrasaRex.Images.Coop.HistoryX3.png");
            History.IsVisible = true;
        }

        private void History_Tapped(object sender, EventArgs e)
        {
            this.PushPageWithoutTabBar(new CoopHistoryPage());
        }

        private void BorrowPayment_Tapped(object sender, EventArgs e)
        {
            // The type is stored before the page is built, so trantype already matches when the
            // transfer page exists.
            trantype = TransactionType.COOPLoanPayment;
            TransferPage page = new TransferPage(COOPResources.LoanPayment_Title, StringResources.button_back, null, null, null,
                                new LoanPaymentTransferCoopPageCallback(TransactionType.COOPLoanPayment), TransferPage.TransferPageState.SelectFromAccount,
                                TransferPage.TransferPageState.SelectFromAccount, null, false);
            this.PushPageWithoutTabBar(page);
        }

        private void CommonPayment_Tapped(object sender, EventArgs e)
        {
            // Uses the same callback class as the emergency loan payment; only the transaction
            // type and title differ.
            trantype = TransactionType.COOPOrdinaryLoanPayment;
            TransferPage page = new TransferPage(COOPResources.LoanPayment_Ordinary_Title, StringResources.button_back, null, null, null,
                                new LoanPaymentTransferCoopPageCallback(TransactionType.COOPOrdinaryLoanPayment), TransferPage.TransferPageState.SelectFromAccount,
                                TransferPage.TransferPageState.SelectFromAccount, null, false);
            this.PushPageWithoutTabBar(page);
        }

        private async void Loan_Tapped(object sender, EventArgs e)
        {
            // The 200 ms delay gives the waiting sign a chance to render before the page is built
            // on the UI thread. The sign is removed only after the push.
            FullWaitingSign.ShowWaitingSign(this);
            await Task.Delay(200);
            TransferPage page = new TransferPage(COOPResources.Coop_Loan, StringResources.button_back, null, null, null,
                              new CoopLoanAndWithdrawPageCallback(TransactionType.COOPEmergencyLoan), TransferPage.TransferPageState.SelectFromAccount,
                              TransferPage.TransferPageState.SelectFromAccount, null, false);
            this.PushPageWithoutTabBar(page);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void WithDraw_Tapped(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await Task.Delay(200);
            // Withdraw shares CoopLoanAndWithdrawPageCallback with both loan types, not the
            // payment callback used for deposits.
            TransferPage page = new TransferPage(COOPResources.Coop_Withdraw, StringResources.button_back, null, null, null,
                                new CoopLoanAndWithdrawPageCallback(TransactionType.COOPWithdraw), TransferPage.TransferPageState.SelectFromAccount,
                                TransferPage.TransferPageState.SelectFromAccount, null, false);
            this.PushPageWithoutTabBar(page);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void Deposit_Tapped(object sender, EventArgs e)
        {
            // Deposit goes through the same callback class as the two loan payments and differs
            // only by its transaction type.
            trantype = TransactionType.COOPDeposit;
            TransferPage page = new TransferPage(COOPResources.Deposit_Title, StringResources.button_back, null, null, null,
                                new LoanPaymentTransferCoopPageCallback(TransactionType.COOPDeposit), TransferPage.TransferPageState.SelectFromAccount,
                                TransferPage.TransferPageState.SelectFromAccount, null, false);
            this.PushPageWithoutTabBar(page);
        }
        private async void CommonLoan_Tapped(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await Task.Delay(200);
            // Same flow as Loan_Tapped, but with the ordinary loan type and the common loan title.
            TransferPage page = new TransferPage(COOPResources.Coop_Common_Loan, StringResources.button_back, null, null, null,
                              new CoopLoanAndWithdrawPageCallback(TransactionType.COOPOrdinaryLoan), TransferPage.TransferPageState.SelectFromAccount,
                              TransferPage.TransferPageState.SelectFromAccount, null, false);
            this.PushPageWithoutTabBar(page);
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
