/*
 * Supplies the THB top-up page with its account-selection view, its amount checks and the purchase
 * step. It is built with the THB rate, the card number, the reference number and the limit
 * balance. The from-account is not passed in; it is captured when UpdateFromAccountDisplay shows a
 * selection. OnAmountSubmitted rejects amounts above the limit. OnPreviewConfirmed then sends a
 * buy inquiry at a rate of 1 using the captured account, and opens the confirm page with the
 * response.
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
    public class THBTopUpTransferPageCallback
    {
        /// <summary>
        /// Set only by UpdateFromAccountDisplay; it stays null until an AccountEntity has been
        /// shown.
        /// </summary>
        private AccountEntity _fromAccount;
        private FXRate _thb;
        private string _cardNumber;
        private string _refNo;
        private decimal _limitBalance;

        /// <summary>
        /// Blocks repeated confirms; it is read and written only inside main-thread callbacks.
        /// </summary>
        private bool isProcessing;

        public THBTopUpTransferPageCallback(FXRate thb, string cardNumber, string refNo, decimal limitBalance)
        {
            _thb = thb;
            _cardNumber = cardNumber;
            _refNo = refNo;
            _limitBalance = limitBalance;
        }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback,
                                                false,
                                                false,
                                                false,
                                                false,
                                                false,
                                                true,
                                                true,
                                                false,
                                                false,
                                                false,
                                                decimal.Zero);
        }

        /// <summary>
        /// Accepts every selection; the selected object is not examined.
        /// </summary>
        public async Task<bool> OnFromAccountSelected(THBTopUpTransferPage page, object selectedAccount)
        {
            return true;
        }

        public async Task<bool> OnToAccountSelected(THBTopUpTransferPage page, object selectedAccount)
        {
            return true;
        }

        /// <summary>
        /// Returns true only for text that parses to a positive decimal, so "0", "-5", "abc" and
        /// empty text all give false. Convert.ToDecimal parses using the current culture.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }

            try
            {
                decimal value = Convert.ToDecimal(amount);
                return value > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> OnAmountSubmitted(THBTopUpTransferPage page, string amount)
        {
            // Text that does not parse leaves decimalAmount at 0, which passes the limit check and
            // returns true. For example, with a limit of 5000, "6000" shows the alert and returns
            // false, while "5000" is accepted.
            decimal.TryParse(amount, out var decimalAmount);

            //Validation : TopUp amount should not be greater than the limit balance
            if (decimalAmount > _limitBalance)
            {
                await page.DisplayAlert(null, TravelCardResources.transfer_amount_limit_alert, StringResources.button_ok);
                return false;
            }

            return true;
        }

        public void OnPreviewConfirmed(THBTopUpTransferPage page, string note)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The check and the set both run on the main thread, so a second confirm queued
                // while the first awaits the inquiry returns here at once.
                if (isProcessing)
                    return;

                isProcessing = true;

                try
                {
                    decimal.TryParse(page.Amount, out var decimalAmount);

                    FullWaitingSign.ShowWaitingSign(page);

                    // THB is bought with THB, so both amounts are the entered value and the rate
                    // is 1. CardNumber is sent empty and is added to the response instead.
                    // CasaAccount requires _fromAccount to have been captured.
                    BuyInquiryRequest buyInquiryReq = new BuyInquiryRequest()
                    {
                        CardNumber = string.Empty,
                        BuyCcy = _thb.Ccy,
                        BuyCcyAmount = decimalAmount,
                        BuyTHBAmount = decimalAmount,
                        BuyRate = 1,
                        BuyRateExponent = 2,
                        CasaAccount = _fromAccount.AccNo,
                        RefNo = _refNo,
                        Note = note,
                        CcyPair = _thb.Ccy
                    };

                    BuyInquiryResponse res = await PrinoMex.Current.Connection.BuyInquiry(buyInquiryReq);
                    // A null response and an error response both lead to the error dialog.
                    if (res != null && !(res.IsError()))
                    {
                        // Sets two display decimals and attaches the card number before the
                        // response is handed to the confirm page.
                        res.AmountDPS = 2;
                        res.CardNumber = _cardNumber;

                        // Navigate to confirm page
                        await NavigationUtils.PushPageWithoutTabBar(page, new THBTopUpTransferConfirmPage(res, _fromAccount));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, res);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs on every path, including exceptions, so the waiting sign is removed and
                    // a later confirm can proceed.
                    FullWaitingSign.RemoveWaitingSign(page);
                    isProcessing = false;
                }
            });
        }

        /// <summary>
        /// Confirm from the full preview layout (isNewConfirm): the next step is the same buy
        /// inquiry and confirm page as from the short preview.
        /// </summary>
        public void OnPreviewConfirmed_NextStep(THBTopUpTransferPage page, string note)
        {
            OnPreviewConfirmed(page, note);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount)
        {
            // For a null selection the placeholder is shown, and availableLabel keeps its previous
            // text.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                var account = (AccountEntity)selectedAccount;
                imageView.Source = AccountUtils.GetCircleAccountImage(account);
                label.Text = AccountUtils.GetDisplayAccountNickName((AccountEntity)account);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);
                if (account.IsError() || account.LedgerBal == null)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // Fills {amount} with the ledger balance to two decimals, and {currency} with
                    // the account's code or THB when the code is empty. For example, a LedgerBal
                    // of 1234.5 with no code gives "1,234.50" and the THB text.
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", $"{account.LedgerBal:N2}")
                        .Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                }
            }

            // This runs on every call, so a null selection or one that is not an AccountEntity
            // clears the account the buy inquiry uses.
            _fromAccount = selectedAccount as AccountEntity;
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount)
        {
            // Only an empty selection is drawn, as the travel card with its masked number; any
            // other value leaves the labels unchanged.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_no_shadow.png");
                label.Text = TravelCardResources.card_apply_detail_header;
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(_cardNumber);
            }
        }
    }
}
