/*
 * Provides the IPO behaviour for a transfer page as a TransferPageCallback. The source side lists
 * the funding accounts that can be picked. The destination side only shows the asset's code and
 * description. A submitted amount is checked locally against the asset's minimum and step, then
 * confirmed by a server calculation for the current source account ID. Confirming the preview
 * saves the note on the server and, on success, opens the redeem-account page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debenture;

using BaseEntity = BrasaRex.DTO.BaseEntity;
using BrasaRex.Views.Orders;

namespace BrasaRex.Views.IPO
{
    public class IPOTransferCallback : TransferPageCallback
    {
        /// <summary>
        /// Kept so UpdateFromAccountDisplay can set its margin; it stays null until
        /// CreateFromAccountSelectionView runs, and the margin step is then skipped.
        /// </summary>
        private FromAccountSelectionView fromAccountSelectionView = null;

        /// <summary>
        /// Starts with the constructor value and is overwritten by OnFromAccountSelected, so the
        /// server calculation in OnAmountSubmitted uses the account picked last.
        /// </summary>
        private int fromAccountAccID;
        private readonly AccountList sourcesOfFundsAccountList;
        private readonly AssetInfoEntity assetInfo;

        public IPOTransferCallback(AccountList sourcesOfFundsAccountList, AssetInfoEntity assetInfo, int fromAccountAccID)
        {
            this.sourcesOfFundsAccountList = sourcesOfFundsAccountList;
            this.assetInfo = assetInfo;
            this.fromAccountAccID = fromAccountAccID;
        }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // selectedAccount is ignored, and each call builds a new view that replaces the stored
            // reference.
            fromAccountSelectionView = new FromAccountSelectionView(callback, sourcesOfFundsAccountList, false);

            return fromAccountSelectionView;
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new OtherAccountSelectionView(callback);
        }

        /// <summary>
        /// Returns true only for text that converts under DebentureHelper.EngCultureInfo to a
        /// decimal above zero, so blank text, "0", negatives and unparsable text all give false,
        /// with conversion exceptions swallowed.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrWhiteSpace(amount))
            {
                return false;
            }
            try
            {
                return Convert.ToDecimal(amount, DebentureHelper.EngCultureInfo) > decimal.Zero;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The rules run in order (minimum, then step, then server), and only the first failure is
        /// shown. Alerts are posted to the main thread without being awaited, so the method can
        /// return false before the alert appears.
        /// </summary>
        public async Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            FullWaitingSign.ShowWaitingSign(page);
            bool isAmountValid = false;
            try
            {

            // Conversions inside these checks throw on unparsable text, and that is handled by the
            // catch below.
            if (!IsValidAssetMinimumValue(amount))
            {
                var errorMessage = string.Format(IPOResources.error_minimum_value, assetInfo.MinimumValue);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert("", errorMessage, StringResources.error_button_ok);
                });
            }
            else
            if (!IsValidAssetDoubleValue(amount))
            {
                var errorMessage = string.Format(IPOResources.error_double_value, assetInfo.DoubleValue);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert("", errorMessage, StringResources.error_button_ok);
                });
            }
            else
            {
                // The local rules use decimal, but the amount is sent to the server as a double.
                var resultCal = await PrinoMex.Current.Connection.DebentureCalculateAmountValue(fromAccountAccID, Convert.ToDouble(amount, DebentureHelper.EngCultureInfo));

                // A null result is also handed to ShowErrorDialog.
                if (resultCal == null || resultCal.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, resultCal);
                    });
                }
                else
                if (!resultCal.Result)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    });
                }
                else
                {
                    isAmountValid = true;
                }
            }

            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(page, ex);
                });
            }
            finally
            {
                // The waiting sign is removed after success, a rule failure or a server error, and
                // also when the conversions or the server call throw.
                FullWaitingSign.RemoveWaitingSign(page);
            }
            return isAmountValid;
        }

        /// <summary>
        /// A selection that is not an AccountEntity keeps the previous ID, and the task always
        /// resolves to true.
        /// </summary>
        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            var accountEntity = selectedAccount as AccountEntity;
            if (accountEntity != null)
            {
                fromAccountAccID = accountEntity.AccID;
            }


            return Task.FromResult(true);
        }

        /// <summary>
        /// Of all the arguments, only the note is sent to the server; the accounts, amount,
        /// recurrence and dates are not read here.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            DebentureHelper.SafeMutipleClickAction(async () =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                try
                {
                // Task.Run makes the server call on a thread-pool thread.
                var subscriptionSuitEntity = await Task.Run(() => PrinoMex.Current.Connection.DebentureSaveTransferMemo(note));

                if (subscriptionSuitEntity == null || subscriptionSuitEntity.IsError())
                {
                    // The dialog is not awaited, so the waiting sign is removed at once and the
                    // page stays put.
                    ErrorUtils.ShowErrorDialog(page, subscriptionSuitEntity);
                    FullWaitingSign.RemoveWaitingSign(page);
                    return;
                }
                else
                {
                    await page.Navigation.PushAsync(new IPORedeemAccountPage(sourcesOfFundsAccountList));
                    FullWaitingSign.RemoveWaitingSign(page);
                }
                }
                catch (Exception ex)
                {
                    // The waiting sign is removed before the error dialog is awaited.
                    FullWaitingSign.RemoveWaitingSign(page);
                    await ErrorUtils.ShowErrorDialog(page, ex);
                }


            });

        }

        /// <summary>
        /// The destination is fixed to the asset, so any selection reports NotSupportedException
        /// and resolves to false.
        /// </summary>
        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // We don't expect this case to happen
                await ErrorUtils.ShowErrorDialog(page, new NotSupportedException());
            });

            return Task.FromResult(false);
        }

        /// <summary>
        /// The margin is reset to a top offset of 185 on every call. The available-balance labels
        /// are never written. A non-null selection that is not an AccountEntity leaves the display
        /// unchanged.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView = null)
        {
            if (fromAccountSelectionView != null)
            {
                fromAccountSelectionView.Margin = new Thickness(0, 185, 0, 0);
            }
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
                return;
            }

            var accountEntity = selectedAccount as AccountEntity;
            if (accountEntity != null)
            {
                imageView.Source = AccountUtils.GetCircleAccountImage(accountEntity);
                label.Text = AccountUtils.GetDisplayAccountNickName(accountEntity);
                smallLabel.Text = accountEntity.AccNo;
            }
        }

        /// <summary>
        /// selectedAccount is ignored, and the display always shows the asset's code and
        /// description.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView = null, Image urlImageView = null)
        {
            imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf.png");
            label.Text = assetInfo.SetCode;
            smallLabel.Text = assetInfo.SetDesc;
        }

        /// <summary>
        /// The amount must be at least MinimumValue. For example, with a minimum of 1000, "999.99"
        /// fails and "1000" passes.
        /// </summary>
        private bool IsValidAssetMinimumValue(string amount)
        {
            return decimal.Compare(Convert.ToDecimal(amount, DebentureHelper.EngCultureInfo), (decimal)assetInfo.MinimumValue) >= 0;
        }

        /// <summary>
        /// The amount must exceed the minimum by a whole multiple of DoubleValue. With a minimum of
        /// 1000 and a step of 500, "2000" leaves 1000 (1000 % 500 = 0) and passes, while "1200"
        /// leaves 200 and fails.
        /// </summary>
        private bool IsValidAssetDoubleValue(string amount)
        {
            bool IsEqualZero(decimal value)
            {
                return decimal.Compare(value, decimal.Zero) == 0;
            }

            decimal doubleValue = (decimal)assetInfo.DoubleValue;
            // A zero step means there is no step rule, and returning here also avoids a decimal
            // modulo by zero, which would throw.
            if (IsEqualZero(doubleValue))
            {
                return true;
            }

            // An amount below the minimum makes this negative and so fails, though
            // OnAmountSubmitted has already rejected those.
            decimal remaining = Convert.ToDecimal(amount, DebentureHelper.EngCultureInfo) - (decimal)assetInfo.MinimumValue;
            return decimal.Compare(remaining, decimal.Zero) >= 0 && IsEqualZero(remaining % doubleValue);
        }
    }
}
