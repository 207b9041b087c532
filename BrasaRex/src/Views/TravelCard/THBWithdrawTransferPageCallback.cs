/*
 * Supplies the travel-card THB withdrawal page with its step views, its checks and its final
 * request. The constructor captures the THB balance, card number and reference number.
 * OnAmountSubmitted checks typed amounts against that balance. UpdateToAccountDisplay fills the
 * destination panel and records the chosen account in _toAccount. OnPreviewConfirmed then builds a
 * sell inquiry from that account and the amount, and opens the confirmation page with the
 * response. The destination must therefore be shown before preview is confirmed.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.TravelCard
{
    public class THBWithdrawTransferPageCallback
    {
        /// <summary>
        /// Set only by UpdateToAccountDisplay. It is null when nothing, or something other than an
        /// AccountEntity, was selected.
        /// </summary>
        private AccountEntity _toAccount;
        private CcyBalance _thb;
        private string _cardNumber;
        private string _refNo;
        public THBWithdrawTransferPageCallback(CcyBalance thb, string cardNumber, string refNo)
        {
            _thb = thb;
            _cardNumber = cardNumber;
            _refNo = refNo;
        }

        public View CreateChoiceView(ChoiceViewWithdrawCallback callback)
        {
            return new ChoiceView(null, callback, _thb);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The selectedAccount argument is not passed to the view; only the callback and fixed
            // flags are.
            return new FromAccountSelectionView(callback, false, false, false, false, false, true, true, false, false, false, 0);
        }

        /// <summary>
        /// The choice and destination steps add no checks here, so both always let the page
        /// continue.
        /// </summary>
        public async Task<bool> OnChoiceViewSelected(THBWithdrawTransferPage page)
        {
            return true;
        }

        public async Task<bool> OnToAccountSelected(THBWithdrawTransferPage page, object selectedAccount)
        {
            return true;
        }

        /// <summary>
        /// Rejects null or empty text, non-positive values and text Convert.ToDecimal cannot parse.
        /// For example, "0", "-5" and "abc" give false, and "10" gives true.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount)) return false;
            try
            {
                decimal value = Convert.ToDecimal(amount);
                if (value <= 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            catch (Exception e)
            {
                return false;
            }
        }

        public async Task<bool> OnAmountSubmitted(THBWithdrawTransferPage page, string amount)
        {
            decimal a = 0;
            // The amount is refused only when it fails to parse or exceeds the card's THB balance.
            // With a balance of 500, "600" shows the alert and "500" passes.
            if (!decimal.TryParse(amount, out a) || a > _thb.Balance)
            {
                await page.DisplayAlert(null, TravelCardResources.transfer_amount_balance_alert, StringResources.button_ok);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Blocks a second confirmation while an inquiry is running. It is read and written only
        /// inside the main-thread callback, so taps are checked one after another.
        /// </summary>
        private bool isProcessing = false;
        public void OnPreviewConfirmed(THBWithdrawTransferPage page, string note)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (isProcessing) return;
                try
                {
                    isProcessing = true;
                    decimal amount = 0;
                    // If the amount does not parse, it stays 0 and the request is still sent with
                    // that value.
                    decimal.TryParse(page.Amount, out amount);
                    FullWaitingSign.ShowWaitingSign(page);

                    // THB is sold against itself, so the rate is 1 and the currency and THB
                    // amounts are the same value. The card number is left empty here and added to
                    // the response afterwards.
                    var requestSellPrice = new SellInquiryRequest()
                    {
                        CardNumber = string.Empty,
                        SellCcy = _thb.Ccy,
                        SellCcyAmount = amount,
                        SellTHBAmount = amount,
                        SellRate = 1,
                        SellRateExponent = 2,
                        CasaAccount = _toAccount.AccNo,
                        RefNo =_refNo,
                        Note = note,
                        CcyPair = _thb.Ccy
                    };

                    SellInquiryResponse responseSellPrice = await PrinoMex.Current.Connection.SellInquiry(requestSellPrice);
                    if (responseSellPrice != null && !responseSellPrice.IsError())
                    {
                        responseSellPrice.AmountDPS = 2;
                        responseSellPrice.CardNumber = _cardNumber;
                        // The confirmation page receives the response, now carrying the card
                        // number, together with the destination account chosen earlier.
                        await BrasaRex.Services.NavigationUtils.PushPageWithoutTabBar(page, new THBWithdrawTransferConfirmPage(responseSellPrice, _toAccount));
                    }
                    else
                    {
                        await BrasaRex.Services.ErrorUtils.ShowErrorDialog(page, responseSellPrice);
                    }
                }
                catch (Exception ex)
                { }
                finally
                {
                    // Runs on success, error or exception alike, so the waiting sign is always
                    // removed and a new confirmation is accepted again.
                    FullWaitingSign.RemoveWaitingSign(page);
                    isProcessing = false;
                }
            });
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount)
        {
           
            // Only the empty case is handled: it shows the travel card image, header text and
            // masked card number. The availableLabel argument is never written.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_no_shadow.png");
                label.Text = TravelCardResources.card_apply_detail_header;
                smallLabel.Text = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(_cardNumber);
            }
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TravelCardResources.transfer_placeholder_to;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                imageView.Source = BrasaRex.Services.AccountUtils.GetCircleAccountImage(account);
                label.Text = BrasaRex.Services.AccountUtils.GetDisplayAccountNickName(account);
                smallLabel.Text = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(account.AccNo);


                // If the account reports an error or has no ledger balance, "not available" is
                // shown instead of an amount.
                if (account.IsError() || account.LedgerBal == null)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // For example, LedgerBal 1234.5 with an empty CurrencyCode fills the pattern
                    // with "1,234.50" and the THB text.
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", account.LedgerBal))
                        .Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                }
            }
            // Runs for every call, so clearing the selection also clears the account that
            // OnPreviewConfirmed will use.
            _toAccount = selectedAccount as AccountEntity;
        }
    }
}
