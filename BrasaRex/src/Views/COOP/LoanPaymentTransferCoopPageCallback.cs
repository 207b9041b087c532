/*
 * Drives a TransferPage for paying into a cooperative biller. It supplies the from-account and
 * biller selection views, checks the amount against the biller's limits, renders both chosen sides
 * and submits the pre-transaction request. Choosing a favourite biller runs ReloadBiller, which
 * fetches the biller by code, pushes AddRefCoopPage for reference entry and stores the result in
 * selectedBiller. OnPreviewConfirmed later reads that biller together with the references held in
 * AddRefCoopPage.BillerData. The transaction type lives in the static transTypeCoop, which must be
 * set before OnPreviewConfirmed runs; it selects PreCoopDeposit or PreCoopLoanPayment. Network
 * work runs off the UI thread, and UI updates are posted back to the main thread.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;

using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;

using System;
using System.Threading.Tasks;
using InputLaCrosseValidateHelper;

namespace BrasaRex.Views.COOP
{
    public class LoanPaymentTransferCoopPageCallback : TransferPageCallback
    {
        public enum PaymentModes
        {
            Normal,
            TopUp
        }

        /// <summary>
        /// Both bounds are reset to null on every to-account selection and are filled only for a
        /// BillerEntity whose AmtType equals 3. OnAmountSubmitted skips a null bound.
        /// </summary>
        private decimal? minAmount;
        private decimal? maxAmount;
        /// <summary>
        /// accountdetail_paybill and defaultAmount decide in UpdateFromAccountDisplay whether an
        /// outstanding-balance line is shown. outStandingBalanceBill is used there when the account
        /// has no OutstandingBalance.
        /// </summary>
        private decimal? defaultAmount;
        private decimal? outStandingBalanceBill;
        /// <summary>
        /// Never assigned in this class, so it stays Normal unless set from outside. ReloadBiller
        /// passes its current value to AddRefCoopPage.
        /// </summary>
        public PaymentModes PaymentMode;
        private Boolean accountdetail_paybill;
        private bool? isConsent_EDonation = null;
        private bool? isCheckCitizen_EDonation = null;

        // Select values
        private BillerEntity selectedBiller;
        private AccountEntity fromAccount;
        public static AccountEntity toAccount;

        private TransferPage page;

        private string typeCoop;

      
        /// <summary>
        /// Static, so a value set through the TransactionType constructor stays in force for later
        /// instances. The other constructors never change it.
        /// </summary>
        public static TransactionType transTypeCoop { get; set; }

        /// <summary>
        /// Chains to the three-argument constructor with the pay-bill flag off and no amounts.
        /// </summary>
        public LoanPaymentTransferCoopPageCallback() : this(false, null, null)
        {
        }
        /// <summary>
        /// Sets only the shared transaction type; every instance field keeps its default.
        /// </summary>
        public LoanPaymentTransferCoopPageCallback(TransactionType transactionType)
        {
            transTypeCoop = transactionType;
        }
        public LoanPaymentTransferCoopPageCallback(bool __accountdetail_paybill, decimal? __amount) : this(__accountdetail_paybill, __amount, null)
        {
        }
        public LoanPaymentTransferCoopPageCallback(bool __accountdetail_paybill, decimal? __amount, decimal? __outStandingBalanceBill)
        {
            this.accountdetail_paybill = __accountdetail_paybill;
            this.defaultAmount = __amount;
            this.outStandingBalanceBill = __outStandingBalanceBill;
        }
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The boolean flags and Decimal.Zero are positional options of
            // FromAccountSelectionView. The selectedAccount argument is not passed on.
            return new FromAccountSelectionView(callback, false, false, false, false, false, false, true, false, false, false, Decimal.Zero);
        }
        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new BillerCoopSelectionView(callback);
        }

        /// <summary>
        /// Returns false for null, empty, non-numeric or out-of-range text and for zero or negative
        /// values. For example, "0.00" gives false and "15.5" gives true. Convert.ToDecimal parses
        /// with the current culture.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            try
            {
                if (String.IsNullOrEmpty(amount)) return false;
                return Convert.ToDecimal(amount) > decimal.Zero;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Checks only the range, using bounds set by OnToAccountSelected. Because &amp;&amp; binds
        /// tighter than ||, each bound is tested only when it is not null. With minAmount 100 and
        /// maxAmount null, 50 is rejected and 10000 accepted. The alert is posted without waiting
        /// and false is returned at once.
        /// </summary>
        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            
            decimal amountValue = Convert.ToDecimal(amount);
            
            if (minAmount != null && amountValue < minAmount || maxAmount != null && amountValue > maxAmount)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    string message = string.Format(TransferResources.payment_error_amount_range, minAmount, maxAmount);
                    page.DisplayAlert(null, message, StringResources.button_ok);
                });
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        public async Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            return true;
        }

        /// <summary>
        /// Returns before the request finishes. The Next button is disabled and a full-screen
        /// waiting sign shown, the request runs under Task.Run, and both are undone on the main
        /// thread when it completes or throws. Results and errors reach the user through dialogs,
        /// not through this method. Inside it, the fromAccount and toAccount parameters hide the
        /// fields of the same names.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            try
            {
                page.SetNextButtonEnabled(false);
                if (LoanPaymentTransferCoopPageCallback.transTypeCoop == TransactionType.COOPLoanPayment)
                {
                    LoanPaymentTransferCoopPageCallback.transTypeCoop = TransactionType.COOPLoanPayment;
                }
                else if (LoanPaymentTransferCoopPageCallback.transTypeCoop == TransactionType.COOPOrdinaryLoanPayment)
                {
                    LoanPaymentTransferCoopPageCallback.transTypeCoop = TransactionType.COOPOrdinaryLoanPayment;
                }
                else if (LoanPaymentTransferCoopPageCallback.transTypeCoop == TransactionType.COOPDeposit)
                {
                    LoanPaymentTransferCoopPageCallback.transTypeCoop = TransactionType.COOPDeposit;
                }
                FullWaitingSign.ShowWaitingSign(page);
                string toAccountNo = null;
                string billerCode = null;
                string ref1 = null;
                string ref2 = null;
                string ref3 = null;
                string taxId = null;
                string suffix = null;
                string nameTh = null;
                string nameEng = null;

                // A CustFavBillerEntity takes its account number and biller code from
                // selectedBiller, set by ReloadBiller, and its references are first copied from
                // AddRefCoopPage.BillerData onto the favourite. A plain BillerEntity supplies all
                // values, including tax id and suffix, from itself.
                if (toAccount is CustFavBillerEntity)
                {
                     var toBill = toAccount as CustFavBillerEntity;
                    toAccountNo = selectedBiller.AccountNoBiller;
                    billerCode = Convert.ToString(selectedBiller.BillerID);
                    toBill.Ref1 = AddRefCoopPage.BillerData.Ref1;
                    toBill.Ref2 = AddRefCoopPage.BillerData.Ref2;
                    toBill.Ref3 = AddRefCoopPage.BillerData.Ref3;
                    ref1 = toBill.Ref1;
                    ref2 = toBill.Ref2;
                    ref3 = toBill.Ref3;
                    nameTh = toBill.BillerNameTH;
                    nameEng = toBill.BillerNameEN;
                }
                else if (toAccount is BillerEntity)
                {
                    var toBill = toAccount as BillerEntity;
                    toAccountNo = toBill.AccountNoBiller;
                    billerCode = Convert.ToString(toBill.BillerID);
                    toBill.Ref1 = toBill.Ref1;
                    toBill.Ref2 = toBill.Ref2;
                    toBill.Ref3 = toBill.Ref3;
                    ref1 = toBill.Ref1;
                    ref2 = toBill.Ref2;
                    ref3 = toBill.Ref3;
                    taxId = toBill.TaxId;
                    suffix = toBill.Suffix;
                    nameTh = toBill.NameTH;
                    nameEng = toBill.NameEN;
                }
                var SourceAccount = fromAccount as AccountEntity;


                // If transTypeCoop matches none of the three types below, no request is made and
                // this empty entity goes through the IsError check and on to the confirm page or
                // the error dialog.
                TransactionEntity response = new TransactionEntity();
                Task.Run(async () =>
                {
                  try
                  {
                    if (transTypeCoop == TransactionType.COOPDeposit)
                    {
                        response = await PrinoMex.Current.Connection.PreCoopDeposit(transTypeCoop, recurringType, startDate, endDate, SourceAccount.AccNo, toAccountNo, billerCode, Convert.ToDecimal(amount), note, ref1, ref2, ref3, taxId, suffix, SourceAccount.CardNumber);
                    }
                    else if (transTypeCoop == TransactionType.COOPLoanPayment)
                    {
                        response = await PrinoMex.Current.Connection.PreCoopLoanPayment(transTypeCoop, recurringType, startDate, endDate, SourceAccount.AccNo, toAccountNo, billerCode, Convert.ToDecimal(amount), note, ref1, ref2, ref3, taxId, suffix, SourceAccount.CardNumber);
                    }
                    else if (transTypeCoop == TransactionType.COOPOrdinaryLoanPayment)
                    {
                        response = await PrinoMex.Current.Connection.PreCoopLoanPayment(transTypeCoop, recurringType, startDate, endDate, SourceAccount.AccNo, toAccountNo, billerCode, Convert.ToDecimal(amount), note, ref1, ref2, ref3, taxId, suffix, SourceAccount.CardNumber);
                    }
                    var frAcc = fromAccount as AccountEntity;
                    // The biller's Thai and English names go into the response, which is passed to
                    // CoopTransferConfirmPage.
                    response.ToAccNameEN = nameEng;
                    response.ToAccNameTH = nameTh;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(page);
                        if (response.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new CoopTransferConfirmPage(response, frAcc, toAccount, true));
                        }
                        // Runs after the error dialog or the page push completes, so the button is
                        // enabled again on both paths.
                        page.SetNextButtonEnabled(true);
                    });
                  }
                  catch (Exception ex)
                  {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(page);
                        await ErrorUtils.ShowErrorDialog(page, ex);
                        page.SetNextButtonEnabled(true);
                    });
                  }
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Resets the fixed amount, preset amounts and both bounds first, so nothing from a
        /// previous biller carries over. A favourite is fetched again by BillerId through
        /// ReloadBiller; false is returned when that fails, otherwise the fetched biller is stored
        /// in BillerInfo. A plain biller updates the Next button, hides the schedule and, when
        /// AmtType is 3, takes AmtMin and AmtMax as bounds. A null selection still returns true.
        /// </summary>
        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            page.FixedAmount = false;
            page.AvailableAmounts = null;
            minAmount = null;
            maxAmount = null;

            BillerEntity targetBiller = null;
            if (selectedAccount != null)
            {
          
                if (selectedAccount is CustFavBillerEntity)
                {
                    var toAccount = selectedAccount as CustFavBillerEntity;

                    targetBiller = await ReloadBiller(page, toAccount.BillerId.ToString());
                    if (targetBiller == null || targetBiller.IsError()) return false;
                    toAccount.BillerInfo = targetBiller;
                }
                else if (selectedAccount is BillerEntity)
                {
                    targetBiller = selectedAccount as BillerEntity;
                  
                    Device.BeginInvokeOnMainThread(() => page.UpdateNextButton());
                    page.HideSchedule();

                    if (targetBiller.AmtType == 3)
                    {
                        minAmount = targetBiller.AmtMin;
                        maxAmount = targetBiller.AmtMax;
                    }
                }
            }
            return true;
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            
            // A null selection shows the placeholder image and prompt text and leaves
            // availableLabel unchanged.
            if(selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = COOPResources.FromAcc_Text;
                smallLabel.Text = "";
                return;
            }

            if (selectedAccount is AccountEntity)
            {
                var acc = selectedAccount as AccountEntity;
               
                imageView.Source = AccountUtils.GetCircleAccountImage(acc);
                label.Text = AccountUtils.GetDisplayAccountNickName(acc);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(acc.AccNo);
                string availableText = "";
                // Here only the available balance is shown, formatted with N2, which gives two
                // decimals and group separators. The currency is the account's code, or the baht
                // text when the code is empty. For example, LedgerBal 1234.5 becomes "1,234.50"
                // inside the pattern.
                if (!accountdetail_paybill || defaultAmount != null)
                {
                    if (acc.IsError() || acc.LedgerBal == null)
                    {
                        availableText = TransferResources.transfer_label_not_available;
                    }
                    else
                    {
                        availableText = TransferResources.transfer_label_available_pattern.Replace("{amount}", String.Format("{0:N2}", acc.LedgerBal)).Replace("{currency}", String.IsNullOrEmpty(acc.CurrencyCode) ? TransferResources.transfer_thb : acc.CurrencyCode);
                    }
                }
                else // Boolean - กรณีมาจากหน้า Accountdetail/PayBill กดเข้า
                {
                    // A total-amount line comes first. When the balance is not available, the
                    // outstanding amount falls back straight to zero. Otherwise it falls back to
                    // outStandingBalanceBill and then to zero.
                    if (acc.IsError() || acc.LedgerBal == null)
                    {
                        availableText = TransferResources.paybill_creditcard_total_amount.Replace("{amount}", String.Format("{0:N2}", acc.OutstandingBalance ?? Decimal.Zero)).Replace("{currency}", TransferResources.transfer_thb) + Environment.NewLine + TransferResources.transfer_label_not_available;
                       
                    }
                    else
                    {
                        availableText = TransferResources.paybill_creditcard_total_amount.Replace("{amount}", String.Format("{0:N2}", acc.OutstandingBalance ?? outStandingBalanceBill ?? Decimal.Zero)).Replace("{currency}", TransferResources.transfer_thb) + Environment.NewLine + TransferResources.transfer_label_available_pattern.Replace("{amount}", String.Format("{0:N2}", acc.LedgerBal)).Replace("{currency}", String.IsNullOrEmpty(acc.CurrencyCode) ? TransferResources.transfer_thb : acc.CurrencyCode);
                    }
                    // Moves the label to y 84 with height 42 so the two-line text fits.
                    AbsoluteLayout.SetLayoutBounds(availableLabel, new Rectangle(0, 84, 1, 42));
                }
                availableLabel.Text = availableText;
            }
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            // A null selection shows the cooperative placeholder image and prompt text and leaves
            // availableLabel unchanged.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Coop.circle_coop_accountX3.png");
                label.Text = COOPResources.ToAcc_Text;
                smallLabel.Text = "";
                return;
            }

            if (selectedAccount is BillerEntity)
            {
                var toAcc = selectedAccount as BillerEntity;
                // A nickname wins. Without one, PrinoMex.Current.Language "th" chooses the Thai
                // name and any other value the English name.
                String accName = String.IsNullOrEmpty(toAcc.BillerNickName) ? (PrinoMex.Current.Language == "th" ? toAcc.NameTH : toAcc.NameEN) : toAcc.BillerNickName;
                // Image priority is a credit-card image built from Ref1 when UseImageCreditCard is
                // true and Ref1 has text, then ImgPath as a URI, then the bundled cooperative
                // image. A malformed ImgPath makes the Uri constructor throw, which leads to the
                // bundled image.
                if (toAcc.UseImageCreditCard == true && !ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(toAcc.Ref1))
                {
                    imageView.Source = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = toAcc.Ref1 });
                }
                else if (ExtentionStaticClass.IsNullOrEmpty(toAcc.ImgPath) == false)
                {
                    try
                    {
                        imageView.Source = ImageSource.FromUri(new Uri(toAcc.ImgPath));
                    }
                    catch (Exception)
                    {
                        imageView.Source = ImageSource.FromResource("BrasaRex.Images.Coop.circle_coop_accountX3.png");

                    }
                }
                else
                {
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.Coop.circle_coop_accountX3.png");
                }
                label.Text = accName;
                var accNoBiller = toAcc.AccountNoBiller;
                
            }
            else if (selectedAccount is CustFavBillerEntity)
            {
                var toAcc = selectedAccount as CustFavBillerEntity;
                String accName = String.IsNullOrEmpty(toAcc.BillerNickName) ? (PrinoMex.Current.Language == "th" ? toAcc.BillerNameTH : toAcc.BillerNameEN) : toAcc.BillerNickName;
                if (!ExtentionStaticClass.IsNullOrEmpty(toAcc.SYRORELLogoPath))
                {
                    var syrorelConnection = PrinoMex.Current.Connection;
                    try
                    {
                        String imgUrl = toAcc.SYRORELLogoPath;
                        // A path starting with "~" is treated as relative to the service. The
                        // tilde is replaced by ServerUrl plus ServicePath, so "~/img/a.png"
                        // becomes ServerUrl + ServicePath + "/img/a.png". Any failure while
                        // building the URI falls back to the bundled image.
                        if(imgUrl.StartsWith("~", StringComparison.Ordinal))
                        {
                            imgUrl = syrorelConnection.ServerUrl + syrorelConnection.ServicePath + imgUrl.Substring(1);
                        }

                        imageView.Source = ImageSource.FromUri(new Uri(imgUrl));
                    }
                    catch
                    {
                        imageView.Source = ImageSource.FromResource("BrasaRex.Images.Coop.circle_coop_accountX3.png");

                    }
                }
                else
                {
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.Coop.circle_coop_accountX3.png");
                }
                label.Text = accName;
            }
        }

        /// <summary>
        /// The id is looked up, and AddRefCoopPage is pushed for entering references only when
        /// the result is a non-error biller. selectedBiller is set only for a non-error result.
        /// </summary>
        private async Task<BillerEntity> ReloadBiller(TransferPage page, string brabedexBillerId)
        {
            // Cleared first, so a failed lookup leaves no earlier biller for OnPreviewConfirmed to
            // read.
            selectedBiller = null;
            FullWaitingSign.ShowWaitingSign(page);
            BillerEntity biller = await PrinoMex.Current.Connection.GetCoopByBillerCode(brabedexBillerId);
            if (biller != null && !biller.IsError())
                await page.PushPageWithoutTabBar(new AddRefCoopPage(biller, BillerFlow.FromTransaction, PaymentMode));
            FullWaitingSign.RemoveWaitingSign(page);

            // On failure the user is sent back after the message. The page is popped when its
            // MinimumState is beyond SelectToAccount, otherwise it returns to SelectToAccount.
            if (biller == null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert(null, TransferResources.transfer_message_invalid_biller, StringResources.button_ok);
                    if (page.MinimumState > TransferPage.TransferPageState.SelectToAccount)
                    {
                        await page.Navigation.PopAsync();
                    }
                    else
                    {
                        page.BackToState(TransferPage.TransferPageState.SelectToAccount);
                    }
                });
            }
            else
            {
                if (biller.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, biller);
                        if (page.MinimumState > TransferPage.TransferPageState.SelectToAccount)
                        {
                            await page.Navigation.PopAsync();
                        }
                        else
                        {
                            page.BackToState(TransferPage.TransferPageState.SelectToAccount);
                        }
                    });
                    // An error biller is still returned so that OnToAccountSelected can reject it
                    // through IsError.
                    return biller;
                }
                else
                {
                    selectedBiller = biller;
                }
            }
            return biller;
        }

        /// <summary>
        /// Waits for whichever message arrives first: "selected-biller" completes with the biller
        /// sent, and "AddBillerPage-close" completes with null. TrySetResult ignores later
        /// messages. The await never finishes if neither message is sent.
        /// </summary>
        private async Task<BillerEntity> ShowAddBillerPopup(Page page, BillerEntity biller)
        {
            var taskCompletionSource = new TaskCompletionSource<BillerEntity>();
            MessagingCenter.Subscribe<Object, BillerEntity>(this, "selected-biller", (sender, b) => taskCompletionSource.TrySetResult(b));
            MessagingCenter.Subscribe<Object>(this, "AddBillerPage-close", (sender) => taskCompletionSource.TrySetResult(null));
            var newBiller = await taskCompletionSource.Task;
            MessagingCenter.Unsubscribe<Object>(this, "selected-biller");
            MessagingCenter.Unsubscribe<Object>(this, "AddBillerPage-close");
            return newBiller;
        }
    }
}
