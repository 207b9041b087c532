/*
 * Shows six cooperative history categories, each with an icon set in the constructor and a tap
 * handler. Each handler follows the same steps. On a worker thread it asks
 * CallServiceTransactionHistory for one page of records of its transaction type. It then returns
 * to the UI thread and pushes a CoopHistoryListPage with that type, a localized title and the
 * fetched list. All handlers share the paging and account fields, which are only read here, so
 * every tap asks for the same first window.
 */
namespace BrasaRex.Views.COOP {
    using System;
    using BrasaRex.Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CoopHistoryPage : ContentPage {

        /// <summary>
        /// Start offset sent to the service. Nothing in this class assigns it, so it keeps the int
        /// default of 0.
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Count of records asked for per call, so each tap asks for a window of 15 records
        /// starting at offset 0.
        /// </summary>
        private int pageSize = 15;

        /// <summary>
        /// Passed unchanged as the last argument of GetCoopHistoryList.
        /// </summary>
        private string accno = "";

        public CoopHistoryPage() {
            this.InitializeComponent();
            // The emergency and ordinary loan tiles share one borrow icon, and the two payment
            // tiles below share one payment icon.
            this.Borrow.SyrorelCoOpIcon = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Coop.HisBorrowX3.png");
            this.BorrowPayment.SyrorelCoOpIcon = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Coop.HisBorrowPaymentX3.png");
            this.WithDraw.SyrorelCoOpIcon = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Coop.HisWithDrawX3.png");
            this.Deposit.SyrorelCoOpIcon = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Coop.HisDepositX3.png");
            this.CommonLoan.SyrorelCoOpIcon = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Coop.HisBorrowX3.png");
            this.CommonLoanPayment.SyrorelCoOpIcon = Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Coop.HisBorrowPaymentX3.png");
        }

        private void Deposit_Tapped(object sender, System.EventArgs e) {
            // The awaited service call runs off the UI thread, and the list page is pushed only
            // after the fetch has finished.
            System.Threading.Tasks.Task.Run(async () => {

                var transactionhistory = await CallServiceTransactionHistory(Convert.ToInt32(DTO.TransactionType.COOPDeposit));

                // Navigation has to happen on the main thread, so control is sent back there
                // before the page is pushed.
                Device.BeginInvokeOnMainThread(async () => {
                    await this.PushPageWithoutTabBar(new CoopHistoryListPage(DTO.TransactionType.COOPDeposit, BrasaRex.Resources.COOPResources.Deposit, transactionhistory));
                });
            });
        }

        private void WithDraw_Tapped(object sender, System.EventArgs e) {
            System.Threading.Tasks.Task.Run(async () => {

                var transactionhistory = await CallServiceTransactionHistory(Convert.ToInt32(DTO.TransactionType.COOPWithdraw));

                Device.BeginInvokeOnMainThread(async () => {
                    await this.PushPageWithoutTabBar(new CoopHistoryListPage(DTO.TransactionType.COOPWithdraw, BrasaRex.Resources.COOPResources.WithDraw, transactionhistory));
                });
            });
        }

        private void BorrowPayment_Tapped(object sender, System.EventArgs e) {
            System.Threading.Tasks.Task.Run(async () => {

                var transactionhistory = await CallServiceTransactionHistory(Convert.ToInt32(DTO.TransactionType.COOPLoanPayment));

                Device.BeginInvokeOnMainThread(async () => {
                    await this.PushPageWithoutTabBar(new CoopHistoryListPage(DTO.TransactionType.COOPLoanPayment, BrasaRex.Resources.COOPResources.PayLoan, transactionhistory));
                });
            });

        }

        private void Borrow_Tapped(object sender, System.EventArgs e) {
            System.Threading.Tasks.Task.Run(async () => {

                var transactionhistory = await CallServiceTransactionHistory(Convert.ToInt32(DTO.TransactionType.COOPEmergencyLoan));

                Device.BeginInvokeOnMainThread(async () => {
                    await this.PushPageWithoutTabBar(new CoopHistoryListPage(DTO.TransactionType.COOPEmergencyLoan, BrasaRex.Resources.COOPResources.Loan, transactionhistory));
                });
            });
        }

        /// <summary>
        /// Shows a full-screen waiting sign around the service call and removes it afterwards. Any
        /// exception becomes error fields on the result, so callers get an object to pass on
        /// instead of an exception.
        /// </summary>
        private async System.Threading.Tasks.Task<DTO.TransactionHisList> CallServiceTransactionHistory(int trantype) {
            Views.Custom.FullWaitingSign.ShowWaitingSign(this);

            // Created first so the catch block has an object on which to set the error code and
            // message.
            var historyList = new DTO.TransactionHisList();
            try {
                var startreccount = pageIndex;
                var lenreccount = pageSize;

                string temp = accno;

                historyList = await SAL.PrinoMex.Current.Connection.GetCoopHistoryList(trantype, startreccount, lenreccount, temp);
            } catch (Exception ex) {
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

                // The list page gets this object, with an empty list and the error details, in
                // place of service data.
                historyList.ErrorCode = "9999";
                historyList.ErrorMessage = ex.Message;
            }

            // Reached after both success and failure, so the waiting sign is cleared however the
            // call ended.
            Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

            return historyList;
        }

        private void CommonLoan_Tapped(object sender, System.EventArgs e) {
            System.Threading.Tasks.Task.Run(async () => {

                // Same fetch-then-push steps as the other handlers, here with the ordinary loan
                // type and its title.
                var transactionhistory = await CallServiceTransactionHistory(Convert.ToInt32(DTO.TransactionType.COOPOrdinaryLoan));

                Device.BeginInvokeOnMainThread(async () => {
                    await this.PushPageWithoutTabBar(new CoopHistoryListPage(DTO.TransactionType.COOPOrdinaryLoan, BrasaRex.Resources.COOPResources.OrdiLoan, transactionhistory));
                });
            });
        }

        private void CommonLoanPayment_Tapped(object sender, System.EventArgs e) {
            System.Threading.Tasks.Task.Run(async () => {

                // Ordinary loan payments follow the same steps, with their own type and title.
                var transactionhistory = await CallServiceTransactionHistory(Convert.ToInt32(DTO.TransactionType.COOPOrdinaryLoanPayment));

                Device.BeginInvokeOnMainThread(async () => {
                    await this.PushPageWithoutTabBar(new CoopHistoryListPage(DTO.TransactionType.COOPOrdinaryLoanPayment, BrasaRex.Resources.COOPResources.PayCommonLoan, transactionhistory));
                });
            });
        }
    }
}
