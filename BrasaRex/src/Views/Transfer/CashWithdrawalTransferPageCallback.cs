/*
 * Drives the transfer page for a cardless ATM cash withdrawal (TransactionType.MobileAtATM), where
 * only a source account is chosen and the target side is a fixed icon and label. Selecting the
 * source fetches the preset amounts and the maximum amount from the server and stores the maximum
 * in maxamount. IsValidAmount then uses that limit to require a positive multiple of 100 no larger
 * than it, so OnFromAccountSelected must run before any amount can be accepted. Preview
 * confirmation calls PreMobileAtATM on a background task and, on the main thread, shows the error
 * or pushes a TransferConfirmPage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Rg.Plugins.Popup.Services;

using BrasaRex.Controls;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
    internal class CashWithdrawalTransferPageCallback : TransferPageCallback
    {
        private AccountEntity fromAccount = null;
        /// <summary>
        /// Null until the first source selection; once set from a server response it is kept for
        /// later selections.
        /// </summary>
        private decimal? maxamount;
        private ListOfValueEntity _selectedFixedDepType;
        public ListOfValueEntity SelectedFixedDepType
        {
            get { return _selectedFixedDepType; }
            set { _selectedFixedDepType = value; }
        }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback, false,
                                                false, false,
                                                true, false,
                                                false, true,
                                                false, false, false,
                                                decimal.Zero);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new OtherAccountSelectionView(callback);
        }

        /// <summary>
        /// With a limit of 30000, "2500" is valid, "2550" fails because 2550 % 100 is 50, "30100"
        /// exceeds the limit and "0" is not positive. Before maxamount is set, maxamount.Value
        /// throws InvalidOperationException and the catch returns false, as it does for unparsable
        /// input.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }

            try
            {
                var oAmount = Convert.ToDecimal(amount);
                var oMaxAmount = maxamount.Value;
                if (oAmount > 0 && oAmount <= oMaxAmount)
                {
                    if (oAmount % 100 == 0)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Stores the chosen account, then loads the amount presets and the withdrawal limit; the
        /// waiting sign covers only the first of the two server calls.
        /// </summary>
        public async Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            int _maxamount = 25000;
            FullWaitingSign.ShowWaitingSign(page);
            ResultEntity AmountSelect = await PrinoMex.Current.Connection.GetSelectAmountMobileAtATM();
            FullWaitingSign.RemoveWaitingSign(page);
            fromAccount = selectedAccount as AccountEntity;
            string amtsel;
            ResultEntity resMaxAmt = await PrinoMex.Current.Connection.GetMaxAmountMobileAtATM();
            // A response sets the limit only when none is stored yet, parsing its value with
            // "30000" passed as the default. A null response sets the 25000 fallback every time,
            // even over a stored limit. A value decimal.Parse cannot read throws out of this
            // method.
            if(resMaxAmt != null)
            {
                if (!maxamount.HasValue)
                {

                    maxamount = decimal.Parse(resMaxAmt.ResultValue.GetValueOrDefault("30000"));
                }
            }
            else
            {
                maxamount = _maxamount;
            }
            // The presets arrive as one pipe-separated string, so "500|1000|2000" becomes the
            // three choices "500", "1000" and "2000" on the page.
            amtsel = AmountSelect != null ? AmountSelect.ResultValue.GetValueOrDefault("500|1000|2000|5000|10000|20000") : "500|1000|2000|5000|10000|20000";

            page.AvailableAmounts= amtsel.Split('|');
			// No recurring schedule is offered for this withdrawal, and the selection is always
			// accepted.
			page.HideSchedule();
			return true;
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount,
                                                                                 RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            FullWaitingSign.ShowWaitingSign(page);
            AccountEntity SourceAccount = fromAccount as AccountEntity;

            var isfav = true;
            // Only the source account number, an empty string, the amount and the note are sent to
            // the server; toAccount is passed on to the confirm page alone.
            TransactionType transactionType = TransactionType.MobileAtATM;

            Task.Run(async () =>
            {
                TransactionEntity response = await PrinoMex.Current.Connection.PreMobileAtATM(transactionType,
                                                                                                                    SourceAccount.AccNo, "", Convert.ToDecimal(amount), note);

                FullWaitingSign.RemoveWaitingSign(page);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Dialog and navigation run on the main thread; isfav is always true here.
                    if (response.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                    }
                    else
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(response, (AccountEntity)fromAccount, (AccountEntity)toAccount,
                                                                                                  isfav));
                    }
                });

            });
        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity selectedAccountEntity = selectedAccount as AccountEntity;

                imageView.Source = AccountUtils.GetCircleAccountImage(selectedAccountEntity);
                label.Text = AccountUtils.GetDisplayAccountNickName(selectedAccountEntity);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(selectedAccountEntity.AccNo);

                // Unlike the loan callback, the balance shown is LedgerBal with the plain
                // available pattern. An error account or one without LedgerBal shows the
                // not-available text, and the currency falls back to the THB resource.
                if (selectedAccountEntity.IsError() || (!selectedAccountEntity.LedgerBal.HasValue))
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    var currency = string.IsNullOrEmpty(selectedAccountEntity.CurrencyCode) ? TransferResources.transfer_thb : selectedAccountEntity.CurrencyCode;
                    availableLabel.Text = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", selectedAccountEntity.LedgerBal.Value)).Replace("{currency}", currency);
                }
            }
        }

        /// <summary>
        /// Ignores selectedAccount and always shows the fixed ATM icon and target text, so the
        /// target side never displays account details.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            //MobileAtATM
            imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.MobileAtATM.png");

            label.Text = TransferResources.mobileatatm_toaccno;
            smallLabel.Text = "";
        }
    }
}
