/*
 * Drives a travel-card currency purchase paid from a chosen deposit account. The nested selection
 * callback normalises the picked account and hands it to the page on the UI thread. MoveToPreview
 * asks the page's _callback to approve the account and then the amounts, and only after both
 * approvals stores the values and moves the layout into the Preview state.
 * CcyBuyTransferPageCallback builds the selection views, checks amounts against currency and limit
 * rules, and on confirmation sends a buy inquiry whose response opens the confirm page or an error
 * dialog. Its isProcessing flag blocks overlapping confirmations.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DAL;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.Views.Dialog;
using BrasaRex.Views.Menu;
using BrasaRex.Views.Transfer;
using BrasaRex.DTO.EasyNext;
using Version = System.Version;
using BrasaRex.DTO.TravelCard;

namespace BrasaRex.Views.TravelCard
{
    public partial class CcyBuyTransferPage : ContentPage
    {
        /// <summary>
        /// MoveToPreview sets _currentState to Preview once both callback checks pass.
        /// </summary>
        public enum TransferPageState
        {
            SelectFromAccount,
            SelectToAccount,
            EnterAmount,
            Preview
        }

        /// <summary>
        /// Account-picker callback that accepts every account and forwards the chosen one to the
        /// owning page.
        /// </summary>
        private class FromAccountSelectionViewCallback : IAccountSelectionViewCallback
        {
            private CcyBuyTransferPage transferPage;

            public FromAccountSelectionViewCallback(CcyBuyTransferPage transferPage)
            {
                this.transferPage = transferPage;
            }

            public bool IsAccountSelectable(object account)
            {
                return true;
            }

            public void OnAccountSelected(object account)
            {
                // When the entity carries Ref_CR038, that value replaces AccNo and is cleared, so
                // later reads such as the inquiry's CasaAccount use it. For example, AccNo "A"
                // with Ref_CR038 "B" becomes AccNo "B" with a null Ref_CR038. Objects that are not
                // AccountEntity pass through unchanged.
                var acc = account as AccountEntity;
                if(acc != null && !acc.Ref_CR038.IsNullOrEmpty())
                {
                    acc.AccNo = acc.Ref_CR038;
                    acc.Ref_CR038 = null;
                }

                // Page handling touches views, so it is posted to the main thread; this method
                // returns before that handling runs.
                Device.BeginInvokeOnMainThread(async () => await transferPage.OnFromAccountSelected(account));
            }

            public Page GetPage()
            {
                return transferPage;
            }
        }

        private async Task MoveToPreview(decimal amount, decimal ccyAmount, string amountTxt, string ccyAmountTxt)
        {
            // The && short-circuits, so the amount check (and any alert it shows) runs only after
            // the account check returns true.
            if ((bool)(await _callback?.OnToAccountSelected(this))
                && (bool)(await _callback?.OnAmountSubmitted(this, amount, ccyAmount)))
            {
                Amount = amountTxt;
                CcyAmount = ccyAmountTxt;
                // SavedAmount keeps the unformatted text before Amount is reformatted below.
                SavedAmount = Amount;

                AmountValue = amount;
                CcyAmountValue = ccyAmount;

                try
                {
                    // Formats to MaximumFractionDigits places with group separators; for example,
                    // with 2 digits "1234.5" becomes "1,234.50" under a culture that uses commas.
                    // If conversion fails, the raw text stays in Amount.
                    Amount = string.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                    OnPropertyChanged("Amount");
                }
                catch(Exception ex) {}

                // The state is set before the display and navigation bar updates so that they see
                // Preview.
                _currentState = TransferPageState.Preview;

                UpdateToAccountDisplay();

                UpdateBackNavigationBar();

                Pointer.IsVisible = false;

                PreviewPanel.TranslationX = 0;
                PreviewPanel.IsVisible = true;

                if (FromAccountSelectionView != null)
                {
                    FromAccountSelectionView.IsVisible = false;
                }

                // Both branches end with the background and account panel raised by 55 units and
                // the title hidden. One branch animates over 250 ms, the other sets the values
                // directly.
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    _ = BackgroundView.TranslateTo(0, -55, 250);
                    _ = AccountSelectionPanel.TranslateTo(0, -55, 250);

                    _ = PageTitleLabel.FadeTo(0, 250);
                    
                    AmountPanel.TranslationY = 0;
                    // The amount panel is reset to 0 first, so the move always starts from the
                    // same place and ends centred in the preview area, 10 units higher.
                    _ = AmountPanel.TranslateTo(0, (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10, 250);

                    if(ToAccountSelectionView != null)
                    {
                        // Fades opacity from 1 to 0 over 250 ms at 16 ms steps. The view is hidden
                        // only when the fade finishes, so it leaves the layout after the
                        // animation.
                        AnimationExtensions.Animate(ToAccountSelectionView, "fade",
                        (d => ToAccountSelectionView.Opacity = d),
                        1, 0, 16, 250, null,
                        (arg1, arg2) => ToAccountSelectionView.IsVisible = false, null);
                    }
                }
                else
                {
                    BackgroundView.TranslationX = 0;
                    BackgroundView.TranslationY = -55;

                    AccountSelectionPanel.TranslationX = 0;
                    AccountSelectionPanel.TranslationY = -55;
                
                    PageTitleLabel.Opacity = 0;

                    if(ToAccountSelectionView != null)
                    {
                        ToAccountSelectionView.Opacity = 0;
                        ToAccountSelectionView.IsVisible = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Supplies the travel-card buy flow with its views, validation and inquiry submission. It
    /// holds the rates, card number and limit passed at construction.
    /// </summary>
    public class CcyBuyTransferPageCallback
    {
        private NewTransferSelectionView _mySelectionView;

        private AccountEntity _fromAccount;
        //TravelCard
        private CurrencyEntity _currencyEntity;
        private FXRate _thb;
        private FXRate _usd;
        private string _cardNumber;
        /// <summary>
        /// Upper bound for the baht amount in OnAmountSubmitted; an amount equal to it is allowed.
        /// </summary>
        private decimal _limitBalance;

        /// <summary>
        /// Read and written only inside the main-thread block of OnPreviewConfirmed, so a second
        /// tap during an inquiry returns at once.
        /// </summary>
        private bool isProcessing = false;

        public CcyBuyTransferPageCallback(CurrencyEntity currencyEntity, string cardNumber, FXRate thb, FXRate usd, decimal limitBalance)
        {
            _currencyEntity = currencyEntity;

            _cardNumber = cardNumber;
            _thb = thb;
            _usd = usd;
            _limitBalance = limitBalance;
            
        }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback, false, false, false, false, false, true, true, false, false, false, 0M);
        }

        public View CreateToAccountSelectionView(AmountViewCallback callback)
        {
            // The amount view receives the THB rate, not the USD one; _usd is used only as UsdRate
            // in the inquiry.
            return new SelectionAmountView(callback, _currencyEntity, _thb, false);
        }

        /// <summary>
        /// Always approves; it only records the account and passes it to _mySelectionView when one
        /// exists.
        /// </summary>
        public async Task<bool> OnFromAccountSelected(CcyBuyTransferPage page, object selectedAccount)
        {

            _fromAccount = selectedAccount as AccountEntity;
            if (_mySelectionView != null && selectedAccount != null)
            {
                _mySelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }

            return true;
        }

        public async Task<bool> OnToAccountSelected(CcyBuyTransferPage page)
        {
            return true;
        }

        /// <summary>
        /// Returns false for null or empty text, text Convert.ToDecimal cannot parse, and zero or
        /// negative values. For example, "abc" and "0.00" give false and "10" gives true. Parsing
        /// follows the current culture.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }
            else
            {
                try
                {
                    return (Convert.ToDecimal(amount) > 0M);
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }

       /// <summary>
       /// Checks run in order: zero amounts, then whole units for JPY and KRW, then the limit. The
       /// first failure shows its alert and returns false. For example, a JPY ccyAmount of 1500.5
       /// fails because 1500.5 % 1 is 0.5.
       /// </summary>
       public async Task<bool> OnAmountSubmitted(CcyBuyTransferPage page, decimal amount, decimal ccyAmount)
        {
            if (amount == 0 || ccyAmount == 0)
            {
                await page.DisplayAlert(null, TravelCardResources.transfer_amount_alert, StringResources.button_ok);
                return false;
            }

            if (_currencyEntity.Ccy == "JPY" || _currencyEntity.Ccy == "KRW")
            {
                if (ccyAmount % 1 != 0)
                {
                    await page.DisplayAlert(null, TravelCardResources.transfer_amount_decimal_alert, StringResources.button_ok);
                    return false;
                }
            }

            // amount is the baht side (sent as BuyTHBAmount), so the limit is compared in baht.
            if (amount > _limitBalance)
            {
                await page.DisplayAlert(null, TravelCardResources.transfer_amount_limit_alert, StringResources.button_ok);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The work is posted to the main thread and the returned task completes right away, so
        /// callers awaiting it do not wait for the inquiry or navigation.
        /// </summary>
        public async Task OnPreviewConfirmed(CcyBuyTransferPage page, string note)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (isProcessing)
                {
                    return;
                }

                try
                {
                    isProcessing = true;
                    FullWaitingSign.ShowWaitingSign(page);

                    var fromAccount = page.FromAccount as AccountEntity;

                    // CardNumber is sent empty. The card number is set on the response afterwards,
                    // for the confirm page.
                    var request = new BuyInquiryRequest
                    {
                        CardNumber = string.Empty,
                        BuyCcy = _currencyEntity.Ccy,
                        BuyCcyAmount = page.CcyAmountValue,
                        BuyTHBAmount = page.AmountValue,
                        BuyRate = _currencyEntity.AskRate,
                        BuyRateExponent = _currencyEntity.RateDPS,
                        CasaAccount = fromAccount.AccNo,
                        RefNo = _currencyEntity.RefNo,
                        Note = note,
                        CcyPair = _currencyEntity.CcyPair,
                        UsdRate = _usd.AskRate
                    };

                    var response = await PrinoMex.Current.Connection.BuyInquiry(request);
                    // valid is true only for a non-null response whose IsError() is false; a null
                    // response takes the error branch.
                    bool? valid = response?.IsError() == false;

                    if (valid == true)
                    {
                        // AmountDPS and CardNumber are copied onto the response before the confirm
                        // page is built from it.
                        response.AmountDPS = _currencyEntity.AmountDPS;
                        response.CardNumber = _cardNumber;

                        await NavigationUtils.PushPageWithoutTabBar(page, new CcyBuyTransferConfirmPage(fromAccount, response));
                    }
                    else
                    {
                        if (response?.ErrorCode == "M0297")
                        {
                            await page.DisplayAlert(null, TravelCardResources.ccy_timeout, StringResources.button_ok);
                            NavigationUtils.GoToMainPage();
                        }
                        else if(response?.ErrorCode == "M0538")
                        {
                            // Replaces the server message with a local one before showing it;
                            // after this error and the M0297 one, the user is sent back to the
                            // main page.
                            response.ErrorMessage = TravelCardResources.transaction_exchange_error;
                            await ErrorUtils.ShowErrorDialog(page, response);
                            NavigationUtils.GoToMainPage();
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                        }
                    }
                }
                catch (Exception ex)
                {
                    await ErrorUtils.ShowErrorDialog(page, ex);
                }
                finally
                {
                    // Runs on success, error and exception alike, so the waiting sign is removed
                    // and the next confirmation is allowed.
                    FullWaitingSign.RemoveWaitingSign(page);
                    isProcessing = false;
                }
            });
        }

        /// <summary>
        /// A null selection shows the placeholder. An AccountEntity shows its image, nickname,
        /// masked number and balance. Any other object changes no view but sets _fromAccount to
        /// null.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, 
            Label availableLabel, object selectedAccount)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                var acc = selectedAccount as AccountEntity;

                imageView.Source = AccountUtils.GetCircleAccountImage(acc);
                label.Text = AccountUtils.GetDisplayAccountNickName(acc);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(acc.AccNo);

                if (acc.IsError() || acc.LedgerBal == null)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // For example, LedgerBal 1234.5 with an empty CurrencyCode gives "{amount}" =
                    // "1,234.50" and "{currency}" = transfer_thb.
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", acc.LedgerBal))
                        .Replace("{currency}", string.IsNullOrEmpty(acc.CurrencyCode)
                        ? TransferResources.transfer_thb : acc.CurrencyCode);
                }
            }

            _fromAccount = selectedAccount as AccountEntity;
            if (_mySelectionView != null && selectedAccount != null)
            {
                _mySelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }
        }

        /// <summary>
        /// Handles only a null selection: it shows the travel-card image, the card header and the
        /// masked card number from construction. A non-null selection leaves the views unchanged.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel,
            Label availableLabel, object selectedAccount)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_no_shadow.png");
                label.Text = TravelCardResources.card_apply_detail_header;
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(_cardNumber);
            }
        }


    }
}
