/*
 * Runs the debenture purchase flow on the shared transfer page. It supplies a source-account
 * picker and a fixed destination that shows the asset, and it checks a typed amount in three
 * stages: locally for a positive number, then against the asset minimum and step rule, then
 * through a server calculation for the current source account. The source account id comes from
 * the constructor and is replaced whenever the user picks an AccountEntity, so the server check
 * uses whichever account is selected when the amount is submitted. After the preview is confirmed,
 * the server response decides which of three pages opens next.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Debenture;
using BrasaRex.Views.Transfer;
using BrasaRex.SAL;
using BrasaRex.Resources;

namespace BrasaRex.Views.Debenture
{
    public class DebentureTransferCallback : TransferPageCallback
    {
        /// <summary>
        /// Stays null until CreateFromAccountSelectionView runs, which is why
        /// UpdateFromAccountDisplay checks it before changing the margin.
        /// </summary>
        private FromAccountSelectionView fromAccountSelectionView;

        /// <summary>
        /// Not readonly because OnFromAccountSelected overwrites it, and OnAmountSubmitted sends
        /// its value at call time to the server calculation.
        /// </summary>
        private int fromAccountAccID;
        private readonly AccountList sourcesOfFundsAccountList;

        /// <summary>
        /// Provides the minimum value, the step value and the code and description shown for the
        /// destination.
        /// </summary>
        private readonly AssetInfoEntity assetInfo;

        public DebentureTransferCallback(AccountList sourcesOfFundsAccountList, AssetInfoEntity assetInfo, int fromAccountAccID)
        {
            this.sourcesOfFundsAccountList = sourcesOfFundsAccountList;

            this.assetInfo = assetInfo;

            this.fromAccountAccID = fromAccountAccID;
        }

        #region --- TransferPageCallback ---

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // A new view is built on each call and replaces the stored one, and selectedAccount is
            // not used to preselect anything.
            fromAccountSelectionView = new FromAccountSelectionView(callback, sourcesOfFundsAccountList, false);
            return fromAccountSelectionView;
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The destination cannot really be chosen, since OnToAccountSelected rejects any
            // selection.
            return new OtherAccountSelectionView(callback);
        }

        public bool IsValidAmount(string amount)
        {
            // Null, empty and whitespace input is rejected here, before it reaches the conversion.
            if (string.IsNullOrWhiteSpace(amount))
            {
                return false;
            }
            try
            {
                // This check parses with the fixed English culture, like the minimum, step and server
                // checks.
                return Convert.ToDecimal(amount, DebentureHelper.EngCultureInfo) > Decimal.Zero;
            }
            catch
            {
                // A conversion failure, such as text that is not a number or a value beyond the
                // decimal range, counts as an invalid amount instead of being thrown.
                return false;
            }
        }

        public async Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            Custom.FullWaitingSign.ShowWaitingSign(page);
            bool isAmountValid = false;
            try
            {

            // The checks run in order, so an amount below the minimum reports only the minimum
            // error even if it also misses the step. These helpers convert without their own try,
            // so a bad amount throws into the catch below.
            if (!IsValidAssetMinimumValue(amount))
            {
                // The minimum is formatted with two decimals and thousands separators in English
                // culture, so 1000 appears as "1,000.00".
                string errorMessage = string.Format(DebentureResources.error_minimum_value, assetInfo.MinimumValue.ToString("N2", DebentureHelper.EngCultureInfo));
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert("", errorMessage, StringResources.error_button_ok);
                });
            }
            else if (!IsValidAssetDoubleValue(amount))
            {
                string errorMessage = string.Format(DebentureResources.error_double_value, assetInfo.DoubleValue.ToString("N2", DebentureHelper.EngCultureInfo));
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.DisplayAlert("", errorMessage, StringResources.error_button_ok);
                });
            }
            else
            {
                // The server receives the amount as a double, while the local checks compare
                // decimals.
                ResultEntity resultCal = await PrinoMex.Current.Connection.DebentureCalculateAmountValue(fromAccountAccID, Convert.ToDouble(amount, DebentureHelper.EngCultureInfo));

                if (resultCal == null || resultCal.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, resultCal);
                    });
                }
                else if (!resultCal.Result)
                {
                    // A response with no error whose Result is false is still treated as a
                    // failure, and the user sees the generic unexpected-error message.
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
                // The waiting sign is removed on every path, also when a check throws, so each alert
                // above is queued on the main thread and shown after this method returns rather than
                // awaited here.
                Custom.FullWaitingSign.RemoveWaitingSign(page);
            }
            return isAmountValid;
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            // A selection that is not an AccountEntity, null included, leaves the stored id
            // unchanged, yet the method still reports success.
            if (selectedAccount is AccountEntity account)
            {
                fromAccountAccID = account.AccID;
            }
            return Task.FromResult(true);
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            DebentureHelper.SafeMutipleClickAction(async () =>
            {
                Custom.FullWaitingSign.ShowWaitingSign(page);

                async Task<SubscriptionSuitEntity> RequestSub()
                {
                    return await PrinoMex.Current.Connection.DebentureSaveTransferMemo(note);
                }

                // Task.Run moves the memo request off the calling thread, and the returned
                // suitability flags choose the next page.
                SubscriptionSuitEntity resSubSuit = await Task.Run(RequestSub);

                if (resSubSuit == null || resSubSuit.IsError())
                {
                    // This dialog call is not awaited, so the waiting sign is removed straight
                    // after it starts.
                    ErrorUtils.ShowErrorDialog(page, resSubSuit);
                }
                else if (resSubSuit.SuitExpireFlag == true)
                {
                    await page.Navigation.PushAsync(new DebentureSubscriptionSuitAssessmentPage(resSubSuit, sourcesOfFundsAccountList));
                }
                else if (resSubSuit.RiskLowFlag == true)
                {

                    await page.Navigation.PushAsync(new DebentureSuitWarningPage(sourcesOfFundsAccountList));
                }
                else
                {
                    // When neither flag is set, the flow goes straight to the redeem account page.
                    await page.Navigation.PushAsync(new DebentureRedeemAccountPage(sourcesOfFundsAccountList));
                }

                Custom.FullWaitingSign.RemoveWaitingSign(page);
            });
        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            // Any attempt to pick a destination shows a NotSupportedException dialog and returns
            // false, because the destination is fixed to the asset.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await ErrorUtils.ShowErrorDialog(page, new NotSupportedException());
            });
            return Task.FromResult(false);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView = null)
        {
            if (fromAccountSelectionView != null)
            {
                // The stored picker gets a top margin of 185 each time the source display is
                // refreshed.
                fromAccountSelectionView.Margin = new Thickness(0, 185, 0, 0);
            }
            // With no selection, the placeholder image and text are shown and the account number
            // is cleared, but availableLabel keeps whatever it showed before.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity fromAccount = (AccountEntity)selectedAccount;
                imageView.Source = AccountUtils.GetCircleAccountImage(fromAccount);
                label.Text = AccountUtils.GetDisplayAccountNickName(fromAccount);
                smallLabel.Text = fromAccount.AccNo;
                // An account that reports an error or has no ledger balance shows the
                // not-available text instead of an amount.
                if (fromAccount.IsError() || !fromAccount.LedgerBal.HasValue)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // For example, a LedgerBal of 12345.6 with an empty CurrencyCode fills the
                    // pattern with "12,345.60" and the transfer_thb text.
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                            .Replace("{amount}", string.Format(DebentureHelper.EngCultureInfo, "{0:N2}", fromAccount.LedgerBal))
                            .Replace("{currency}", string.IsNullOrEmpty(fromAccount.CurrencyCode) ? TransferResources.transfer_thb : fromAccount.CurrencyCode);
                }
            }
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView = null, Image urlImageView = null)
        {
            // selectedAccount is ignored, and the asset image, code and description are always
            // shown. availableLabel is left untouched.
            imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf.png");
            label.Text = assetInfo.SetCode;
            smallLabel.Text = assetInfo.SetDesc;
        }

        #endregion

        #region --- private method ---

        private bool IsValidAssetMinimumValue(string amount)
        {
            // The comparison is inclusive, so an amount equal to the minimum passes.
            return Decimal.Compare(Convert.ToDecimal(amount, DebentureHelper.EngCultureInfo), (Decimal)assetInfo.MinimumValue) >= 0;
        }

        private bool IsValidAssetDoubleValue(string amount)
        {
            bool IsEqualZero(decimal value)
            {
                return Decimal.Compare(value, Decimal.Zero) == 0;
            }

            Decimal doubleValue = (Decimal)assetInfo.DoubleValue;

            // A step value of zero means no step rule applies, and this check also avoids a modulo
            // by zero below.
            if (IsEqualZero(doubleValue))
            {
                return true;
            }

            // With a minimum of 1000 and a step of 500, an amount of 2500 leaves 1500, which is a
            // whole number of steps, so it is valid. An amount of 2200 leaves 1200, whose
            // remainder of 200 makes it invalid.
            Decimal minusResult = Convert.ToDecimal(amount, DebentureHelper.EngCultureInfo) - (Decimal)assetInfo.MinimumValue;

            return Decimal.Compare(minusResult, Decimal.Zero) >= 0 && IsEqualZero(minusResult % doubleValue);
        }

        #endregion
    }
}
