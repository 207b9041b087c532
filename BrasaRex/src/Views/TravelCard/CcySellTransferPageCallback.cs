/*
 * Backs a page that sells a travel card's foreign currency balance into a chosen account. The page
 * asks it for each step's view (choice, account selection, amount entry) and calls its On… methods
 * as the user moves through the steps. OnAmountSubmitted checks the entered amounts against the
 * currency's balance and whole-unit rules. OnPreviewConfirmed builds a sell inquiry from the
 * page's ToAccount, CcyAmountValue and AmountValue, so those must be set before it runs, and opens
 * the confirmation page with the response. The account chosen in the selection step is kept in
 * _fromAccount, and isProcessing blocks a second confirmation while one is running.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class CcySellTransferPageCallback
    {
        private NewTransferSelectionView _mySelectionView;
        /// <summary>
        /// Holds the account chosen in the selection step. It is written by both
        /// OnToAccountSelected and UpdateToAccountDisplay, and is null when the selection is not an
        /// AccountEntity.
        /// </summary>
        private AccountEntity _fromAccount;
        /// <summary>
        /// The currency being sold; it supplies the code, balance, bid rate, rate exponent, amount
        /// decimal places, RefNo and CcyPair used below.
        /// </summary>
        private readonly CurrencyEntity _currencyEntity;
        /// <summary>
        /// Passed to the amount view; _usd contributes only its bid rate, sent as UsdRate in the
        /// inquiry.
        /// </summary>
        private readonly FXRate _thb;
        private readonly FXRate _usd;
        /// <summary>
        /// Shown masked in the header and copied onto the inquiry response, while the request
        /// itself sends an empty CardNumber.
        /// </summary>
        private string _cardNumber;
        /// <summary>
        /// Read and written only inside the main-thread lambda in OnPreviewConfirmed, so two
        /// confirmations cannot both pass the check.
        /// </summary>
        private bool isProcessing;

        public CcySellTransferPageCallback(CurrencyEntity currencyEntity, string cardNumber, FXRate thb, FXRate usd)
        {
            // Arguments are stored without null checks; a null currency entity fails later in any
            // view factory or callback that reads it.
            this._currencyEntity = currencyEntity;
            this._cardNumber = cardNumber;
            this._thb = thb;
            this._usd = usd;
        }

        public View CreateChoiceView(ChoiceViewSellCallback callback)
        {
            return new ChoiceView(this._currencyEntity, callback);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The selectedAccount argument is not used; the view is always built with the same
            // fixed set of flags.
            return new BrasaRex.Views.Transfer.FromAccountSelectionView(callback, false, false, false, false, false, true, true);
        }
        public View CreateEnterAmountView(AmountViewInterface callback)
        {
            return new SelectionAmountView(callback, this._currencyEntity, this._thb, true);
        }

        // Callbacks for View
        public async Task<bool> OnChoiceViewSelected(CcySellTransferPage page)
        {
            // The choice step is always accepted.
            return true;
        }
        public async Task<bool> OnToAccountSelected(CcySellTransferPage page, object selectedAccount)
        {
            // The `as` cast gives null for a selection that is not an AccountEntity, and the step
            // still reports success.
            this._fromAccount = selectedAccount as AccountEntity;
            return true;
        }
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount))
                return false;

            try
            {
                // Convert.ToDecimal parses with the current culture; "12.50" gives 12.50 and
                // returns true, "0" returns false, and text such as "abc" or an out-of-range
                // number throws and is caught below, returning false.
                decimal amounts = Convert.ToDecimal(amount);
                return amounts > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> OnAmountSubmitted(CcySellTransferPage page, decimal amount, decimal ccyAmount)
        {
            // Either amount being zero rejects the submission with an alert before any
            // currency-specific check.
            if (amount == 0 || ccyAmount == 0)
            {
                await page.DisplayAlert(null, TravelCardResources.transfer_amount_alert, StringResources.button_ok);
                return false;
            }
            else if (this._currencyEntity.Ccy == "JPY" || this._currencyEntity.Ccy == "KRW")
            {
                // For JPY and KRW only whole units are allowed: 1500.5 % 1 is 0.5, so it is
                // rejected, while 1500 % 1 is 0 and passes on to the balance check.
                decimal remainder = ccyAmount % 1;
                if (remainder != 0)
                {
                    await page.DisplayAlert(null, TravelCardResources.transfer_amount_decimal_alert, StringResources.button_ok);
                    return false;
                }
            }
            // Applies to every currency; an amount equal to the balance is allowed.
            if (ccyAmount > this._currencyEntity.Balance)
            {
                await page.DisplayAlert(null, TravelCardResources.transfer_amount_balance_alert, StringResources.button_ok);
                return false;
            }
            return true;
        }

        public async Task OnPreviewConfirmed(CcySellTransferPage page, string note)
        {
            // BeginInvokeOnMainThread only queues the lambda, so the returned Task completes
            // before the inquiry runs and callers cannot await its outcome.
            Device.BeginInvokeOnMainThread (async () =>
                                            {
                                                // A repeated confirm tap while an inquiry is in
                                                // progress is dropped silently.
                                                if (this.isProcessing)
                                                    return;

                                                try
                                                {
                                                    this.isProcessing = true;
                                                    FullWaitingSign.ShowWaitingSign(page);

                                                    AccountEntity toAccount = page.ToAccount as AccountEntity;
                                                    // If the page's ToAccount is not an AccountEntity,
                                                    // toAccount is null and reading AccNo throws, which
                                                    // the catch below reports as an error dialog.
                                                    SellInquiryRequest request =
                                                        new SellInquiryRequest()
                                                        {
                                                            CardNumber = string.Empty,
                                                            SellCcy = this._currencyEntity.Ccy,
                                                            SellCcyAmount = page.CcyAmountValue,
                                                            SellTHBAmount = page.AmountValue,
                                                            SellRate = this._currencyEntity.BidRate,
                                                            SellRateExponent = this._currencyEntity.RateDPS,
                                                            CasaAccount = toAccount.AccNo,
                                                            RefNo = this._currencyEntity.RefNo,
                                                            Note = note,
                                                            CcyPair = this._currencyEntity.CcyPair,
                                                            UsdRate = this._usd.BidRate,
                                                        };
                                                    SellInquiryResponse response = await PrinoMex.Current.Connection.SellInquiry(request);
                                                    // `is object` is a null check, so a null response
                                                    // falls through to the error branches.
                                                    if (response is object && !response.IsError())
                                                    {
                                                        // The confirmation page receives the currency's
                                                        // amount decimal places and this card number through
                                                        // the response object.
                                                        response.AmountDPS = this._currencyEntity.AmountDPS;
                                                        response.CardNumber = this._cardNumber;
                                                        await NavigationUtils.PushPageWithoutTabBar(page, new CcySellTransferConfirmPage((AccountEntity)toAccount, response));
                                                    }
                                                    else if (response?.ErrorCode == "M0297")
                                                    {
                                                        // For this error code the user is alerted and the
                                                        // whole flow is abandoned by returning to the main
                                                        // page.
                                                        await page.DisplayAlert(null, TravelCardResources.ccy_timeout, StringResources.button_ok);
                                                        NavigationUtils.GoToMainPage();
                                                    }
                                                    else if (response?.ErrorCode == "M0538")
                                                    {
                                                        // The server's message is replaced with a local text
                                                        // before the dialog is shown, then the flow returns
                                                        // to the main page.
                                                        response.ErrorMessage = TravelCardResources.transaction_exchange_error;
                                                        await ErrorUtils.ShowErrorDialog(page, response);
                                                        NavigationUtils.GoToMainPage();
                                                    }
                                                    else
                                                    {
                                                        // Any other error response, including a null one, is
                                                        // handed to ErrorUtils and the user stays on this
                                                        // page.
                                                        await ErrorUtils.ShowErrorDialog(page, response);
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    await ErrorUtils.ShowErrorDialog(page, ex);
                                                }
                                                finally
                                                {
                                                    // Runs on every path, including exceptions reported
                                                    // above, so the waiting sign is removed and
                                                    // isProcessing is reset and the user can confirm
                                                    // again.
                                                    FullWaitingSign.RemoveWaitingSign(page);
                                                    this.isProcessing = false;
                                                }
                                            });
        }

        // display account (header)
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount)
        {
            // Only the empty selection is handled: the header then shows the travel card image and
            // masked card number; a non-null selection leaves the header unchanged.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_no_shadow.png");
                label.Text = TravelCardResources.card_apply_detail_header;
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(this._cardNumber);
            }
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TravelCardResources.transfer_placeholder_to;
                // Clears any masked number left from an earlier selection.
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(account);
                label.Text = AccountUtils.GetDisplayAccountNickName(account);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);

                // A balance is shown only when the account has no error and a ledger balance.
                if (account.IsError() || (!account.LedgerBal.HasValue))
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // For example, LedgerBal 1234.5 with an empty CurrencyCode fills {amount} with
                    // "1,234.50" (N2 in the current culture) and {currency} with transfer_thb.
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", account.LedgerBal))
                        .Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ?
                                               TransferResources.transfer_thb : account.CurrencyCode);
                }
            }
            // Runs for every selection, including null, so it overwrites the value stored by
            // OnToAccountSelected.
            this._fromAccount = selectedAccount as AccountEntity;
            // The selection view is updated only when one has been set and an account is actually
            // chosen.
            if (this._mySelectionView != null && selectedAccount != null)
            {
                this._mySelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }
        }

    }
}
