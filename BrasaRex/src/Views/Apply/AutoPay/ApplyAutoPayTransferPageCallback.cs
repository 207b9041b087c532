/*
 * Runs the auto pay application inside the shared TransferPage. The steps are a restricted
 * source-account picker, a biller picker and a confirm page, with no amount or preview step.
 * OnFromAccountSelected stores the chosen account. OnToAccountSelected then sends that account and
 * the biller to PreApplyAutoDebit on a background task, and on success pushes
 * ApplyAutoPayConfirmPage. The two display methods fill the TransferPage's image and labels for
 * each side.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.BillPayment;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Apply.AutoPay
{
    /// <summary>
    /// The TransferPageCallback for Apply auto pay transfer action.
    /// </summary>
	public class ApplyAutoPayTransferPageCallback : TransferPageCallback
	{
        /// <summary>
        /// Shared between the two selection callbacks. OnFromAccountSelected must set it before
        /// OnToAccountSelected runs, which reads its AccNo.
        /// </summary>
        AccountEntity fromAccount;

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback,
                                                    object selectedAccount = null)
        {
            // The ten flags are passed by position, with only the eighth set to true; their
            // meaning is defined by FromAccountSelectionView.
            return new FromAccountSelectionView(
                callback,
                false,
                false,
                false,
                false,
                false,
                false,
                true,
                false,
                false,
                false
            );
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new ApplyAutoPayBillerSelectionView(callback);            
        }

        /// <summary>
        /// Always rejects any amount, since this flow never takes one.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            return false;
        }

        /// <summary>
        /// This flow takes no amount and has no preview step: the confirm page is pushed from
        /// OnToAccountSelected.
        /// </summary>
        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            throw new NotSupportedException();
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount,
            RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            throw new NotSupportedException();
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            // A selection that is not an AccountEntity stores null here.
            fromAccount = selectedAccount as AccountEntity;
            return Task.FromResult<bool>(true);
        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            // The waiting sign is shown on the calling thread and removed inside the background
            // task on both the success and error paths.
            FullWaitingSign.ShowWaitingSign(page);

            // Nothing awaits this task, so an exception inside it, such as a null biller or
            // response, is never seen by the caller. Such failures are caught below so the
            // waiting sign is still removed and an error is shown.
            Task.Run(async () =>
            {
                BillerEntity biller = selectedAccount as BillerEntity;

                TransactionEntity response = null;
                try
                {
                    // The amount sent is 0, and the biller's three reference fields are passed as
                    // stored.
                    response = await SAL.PrinoMex.Current.Connection.PreApplyAutoDebit(
                        fromAccount.AccNo, biller.BillerID, 0, biller.Ref1, biller.Ref2, biller.Ref3);
                }
                catch (Exception)
                {
                    response = null;
                }
                                
                FullWaitingSign.RemoveWaitingSign(page);

                // A null response covers both a thrown exception and a missing reply; in either
                // case it goes to the error dialog on the main thread.
                if (response == null || response.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);

                        return;
                    });
                    return;
                }


                // The confirm page is created on the background thread but pushed only on the main
                // thread.
                ApplyAutoPayConfirmPage confirmPage = new ApplyAutoPayConfirmPage(fromAccount, biller, response);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushPageWithoutTabBar(page, confirmPage);
                });

            });


            // Returns false at once, before the request finishes. The user sees the outcome only
            // through the error dialog or the confirm page.
            return Task.FromResult<bool>(false);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel,Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // With nothing selected, shows the generic account image and the placeholder text;
            // availableLabel keeps whatever text it had.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = ApplyResources.apply_autopay_placeholder_from_account;
                smallLabel.Text = "";

                return;
            }

            // A selection that is not an AccountEntity leaves every view unchanged.
            if (selectedAccount is AccountEntity)
            {
                AccountEntity acc = selectedAccount as AccountEntity;
                                                
                imageView.Source = AccountUtils.GetCircleAccountImage(acc);                                
                label.Text = AccountUtils.GetDisplayAccountNickName(acc);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(acc.AccNo);

                // An account in error, or one with no LedgerBal, shows the not-available text
                // instead of a balance.
                if (acc.IsError() || !acc.LedgerBal.HasValue)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                    return;
                }

                // Fills the {amount} and {currency} placeholders. For example, LedgerBal 1234.5
                // and CurrencyCode USD give 1,234.50 and USD, with N2 using the current culture;
                // an empty code falls back to transfer_thb.
                availableLabel.Text = TransferResources.transfer_label_available_pattern
                    .Replace("{amount}", string.Format("{0:N2}", acc.LedgerBal))
                    .Replace("{currency}", string.IsNullOrEmpty(acc.CurrencyCode) ? TransferResources.transfer_thb : acc.CurrencyCode);
            }
        }

        /// <summary>
        /// Ignores the selected biller and always shows the biller placeholder image and text;
        /// availableLabel and the two extra image views are left untouched.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_biller.png");
            label.Text = ApplyResources.apply_autopay_placeholder_to_biller;
            smallLabel.Text = "";
        }
	}
}
