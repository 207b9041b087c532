/*
 * Handles the user's pick on the THB withdraw/transfer page and routes a chosen destination
 * account back into the page. A nested callback gives the account selection view its owning page,
 * adjusts the picked account and forwards it to the page on the main thread. OnChoiceViewSelected
 * asks the page's callback to approve the choice, then follows one of two paths. With isSellAll it
 * submits the amount, formats it and slides in the to-account selection view. Without it, it
 * switches to amount entry with the numpad. Both paths stage the to-account widgets offset and
 * transparent, then animate or snap them into place depending on the animation service;
 * _currentState, Amount, SavedAmount and IsTransferOutAll are shared page state.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Views.RequestMoney;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public partial class THBWithdrawTransferPage
    {
        /// <summary>
        /// Callback handed to the account selection view; its only state is the page it reports
        /// back to.
        /// </summary>
        private class ToAccountSelectionViewCallback : Views.Transfer.IAccountSelectionViewCallback
        {
            private THBWithdrawTransferPage transferPage;
            
            public ToAccountSelectionViewCallback(THBWithdrawTransferPage transferPage)
            {
                this.transferPage = transferPage;
            }

            /// <summary>
            /// No filtering happens here: every account offered by the view can be picked.
            /// </summary>
            public bool IsAccountSelectable(object account)
            {
                return true;
            }

            public void OnAccountSelected(object account)
            {
                // When an AccountEntity carries a non-empty Ref_CR038, that value replaces AccNo
                // and Ref_CR038 is cleared, so the page receives the account with the reference as
                // its number. The passed object itself is changed, and objects that are not
                // AccountEntity pass through untouched.
                var accountEntity = account as AccountEntity;
                if (accountEntity != null &&
                    !ExtentionStaticClass.IsNullOrEmpty(accountEntity.Ref_CR038))
                {
                    accountEntity.AccNo = accountEntity.Ref_CR038;
                    accountEntity.Ref_CR038 = null;
                }
                
                // The page handler runs on the main thread because it updates UI; it is not
                // awaited, so this method returns before the page has finished handling the
                // account.
                Device.BeginInvokeOnMainThread(async () => { await transferPage.OnToAccountSelected(account); });
            }

            public Page GetPage()
            {
                // Gives the selection view the page that owns this callback.
                return transferPage;
            }
        }
    
        private async Task OnChoiceViewSelected(string amount, bool isSellAll)
        {
            // Continues only when the callback approves the choice; a false result leaves the page
            // as it was.
            if (await _callback?.OnChoiceViewSelected(this))
            {
                // A previous transfer-out-all choice filled in Amount, so that value is cleared
                // before the new mode is recorded.
                if (IsTransferOutAll)
                {
                    Amount = string.Empty;
                }

                IsTransferOutAll = isSellAll;

                if (isSellAll)
                {
                    // If the callback rejects the amount, the early return below also skips the
                    // closing display updates. IsTransferOutAll has already been set and Amount
                    // may already be cleared.
                    if (await _callback?.OnAmountSubmitted(this, amount))
                    {
                        _currentState = TransferPageState.SelectToAccount;

                        Amount = amount;
                        // SavedAmount keeps the raw string before display formatting is applied.
                        SavedAmount = Amount;

                        try
                        {
                            // Applies N formatting with MaximumFractionDigits decimals, e.g.
                            // "1234.5" with 2 digits becomes "1,234.50" in a culture that uses
                            // commas. A non-numeric string makes Convert throw, and the empty
                            // catch leaves Amount as the raw text.
                            Amount = String.Format("{0:N" + MaximumFractionDigits + "}",
                                Convert.ToDecimal(Amount));
                            OnPropertyChanged("Amount");
                        }
                        catch (Exception)
                        {
                        }

                        // The selection view is prepared before it is positioned offscreen below.
                        PrepareToAccountSelectionView();

                        if (ChoiceView != null)
                        {
                            ChoiceView.TranslationX = 0;
                        }

                        if (ToAccountSelectionView != null)
                        {
                            // Starts the selection view one screen width to the right so it can
                            // slide in while the choice view slides out to the left.
                            ToAccountSelectionView.TranslationX = BrasaRex.SAL.DeviceInfo.Current.ScreenWidth;
                        }

                        // The to-account widgets start 50 units left and fully transparent, so
                        // they slide right while fading in.
                        ArrowImage.TranslationX = -50;
                        ToAccountImage.TranslationX = -50;
                        ToAccountLabel.TranslationX = -50;
                        ToAccountSmallLabel.TranslationX = -50;
                        ArrowImage.IsVisible = true;
                        ToAccountImage.IsVisible = true;
                        ToAccountLabel.IsVisible = true;
                        ToAccountSmallLabel.IsVisible = true;
                        ArrowImage.Opacity = 0;
                        ToAccountImage.Opacity = 0;
                        ToAccountLabel.Opacity = 0;
                        ToAccountSmallLabel.Opacity = 0;

                        // TranslateTo and FadeTo are not awaited, so all 250 ms animations run
                        // together and the method carries on at once.
                        if (DependencyService.Get<BrasaRex.Services.IAnimationService>().IsAnimationEnabled())
                        {
                            if (ChoiceView != null)
                            {
                                ChoiceView.TranslateTo(-BrasaRex.SAL.DeviceInfo.Current.ScreenWidth, 0, 250);
                            }

                            if (ToAccountSelectionView != null)
                            {
                                ToAccountSelectionView.TranslateTo(0, 0, 250);
                            }

                            ArrowImage.TranslateTo(0, 0, 250);
                            ToAccountImage.TranslateTo(0, 0, 250);
                            ToAccountLabel.TranslateTo(0, 0, 250);
                            ToAccountSmallLabel.TranslateTo(0, 0, 250);
                            ArrowImage.FadeTo(1, 250);
                            ToAccountImage.FadeTo(1, 250);
                            ToAccountLabel.FadeTo(1, 250);
                            ToAccountSmallLabel.FadeTo(1, 250);

                            // Moves the pointer to a quarter of the screen width, e.g. 100 on a
                            // 400-wide screen.
                            Pointer.TranslateTo(BrasaRex.SAL.DeviceInfo.Current.ScreenWidth / 4, 0, 250);
                        }
                        else
                        {
                            // With animations off, every element jumps straight to the same end
                            // values the animations target.
                            if (ChoiceView != null)
                            {
                                ChoiceView.TranslationX = -BrasaRex.SAL.DeviceInfo.Current.ScreenWidth;
                                ChoiceView.TranslationY = 0;
                            }

                            if (ToAccountSelectionView != null)
                            {
                                ToAccountSelectionView.TranslationX = 0;
                                ToAccountSelectionView.TranslationY = 0;
                            }

                            ArrowImage.TranslationX = 0;
                            ArrowImage.TranslationY = 0;
                            ToAccountImage.TranslationX = 0;
                            ToAccountImage.TranslationY = 0;
                            ToAccountLabel.TranslationX = 0;
                            ToAccountLabel.TranslationY = 0;
                            ToAccountSmallLabel.TranslationX = 0;
                            ToAccountSmallLabel.TranslationY = 0;
                            ArrowImage.Opacity = 1;
                            ToAccountImage.Opacity = 1;
                            ToAccountLabel.Opacity = 1;
                            ToAccountSmallLabel.Opacity = 1;
                            Pointer.TranslationX = BrasaRex.SAL.DeviceInfo.Current.ScreenWidth / 4;
                            Pointer.TranslationY = 0;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Not selling all: the page switches to amount entry and refreshes its
                    // displays and buttons for that state.
                    _currentState = TransferPageState.EnterAmount;
                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateBackNavigationBar();
                    UpdateNextButton();
                    // The yellow pointer replaces the regular pointer while an amount is entered.
                    YellowPointer.IsVisible = true;
                    Pointer.IsVisible = false;

                    // The dot key only appears when the amount may have decimals; 0 fraction
                    // digits hides it.
                    NumPad.HasDotButton = MaximumFractionDigits > 0;

                    ArrowImage.TranslationX = -50;
                    ToAccountImage.TranslationX = -50;
                    ToAccountLabel.TranslationX = -50;
                    ToAccountSmallLabel.TranslationX = -50;
                    ArrowImage.IsVisible = true;
                    ToAccountImage.IsVisible = true;
                    ToAccountLabel.IsVisible = true;
                    ToAccountSmallLabel.IsVisible = true;
                    ArrowImage.Opacity = 0;
                    ToAccountImage.Opacity = 0;
                    ToAccountLabel.Opacity = 0;
                    ToAccountSmallLabel.Opacity = 0;
                    
                    if (DependencyService.Get<BrasaRex.Services.IAnimationService>().IsAnimationEnabled())
                    {
                        if (ChoiceView != null)
                        {
                            // Here the choice view shifts only 100 units left, not a full screen
                            // width, and is hidden further down.
                            ChoiceView.TranslateTo(-100, 0, 250);
                        }

                        ArrowImage.TranslateTo(0, 0, 250);
                        ToAccountImage.TranslateTo(0, 0, 250);
                        ToAccountLabel.TranslateTo(0, 0, 250);
                        ToAccountSmallLabel.TranslateTo(0, 0, 250);
                        ArrowImage.FadeTo(1, 250);
                        ToAccountImage.FadeTo(1, 250);
                        ToAccountLabel.FadeTo(1, 250);
                        ToAccountSmallLabel.FadeTo(1, 250);
                        
                        // Moves the yellow pointer a quarter of the screen width to the left, e.g.
                        // -100 on a 400-wide screen.
                        YellowPointer.TranslateTo(-BrasaRex.SAL.DeviceInfo.Current.ScreenWidth / 4, 0, 250);
                    }
                    else
                    {
                        if (ChoiceView != null)
                        {
                            ChoiceView.TranslationX = -100;
                            ChoiceView.TranslationY = 0;
                        }

                        ArrowImage.TranslationX = 0;
                        ArrowImage.TranslationY = 0;
                        ToAccountImage.TranslationX = 0;
                        ToAccountImage.TranslationY = 0;
                        ToAccountLabel.TranslationX = 0;
                        ToAccountLabel.TranslationY = 0;
                        ToAccountSmallLabel.TranslationX = 0;
                        ToAccountSmallLabel.TranslationY = 0;
                        ArrowImage.Opacity = 1;
                        ToAccountImage.Opacity = 1;
                        ToAccountLabel.Opacity = 1;
                        ToAccountSmallLabel.Opacity = 1;
                        YellowPointer.TranslationX = -BrasaRex.SAL.DeviceInfo.Current.ScreenWidth / 4;
                        YellowPointer.TranslationY = 0;
                    }
                    
                    // The amount panels start 50 units up and move down to 0, so they appear to
                    // drop into place.
                    AmountPanel.TranslationY = -50;
                    AmountEntryPanel.TranslationY = -50;

                    // Resets the numpad and amount selection controls to their base horizontal
                    // position and hides the preview panel.
                    NumPad.TranslationX = 0;
                    AmountSelectionView.TranslationX = 0;
                    AmountSelectionLabel.TranslationX = 0;
                    PreviewPanel.IsVisible = false;

                    if (ChoiceView != null)
                    {
                        // The choice view is hidden at once, without waiting for its translation
                        // above to finish.
                        ChoiceView.IsVisible = false;
                    }
                
                    if (DependencyService.Get<BrasaRex.Services.IAnimationService>().IsAnimationEnabled())
                    {
                        AmountPanel.TranslateTo(0, 0, 250);
                        AmountEntryPanel.TranslateTo(0, 0, 250);
                        // The background and account panel move up 55 units and the page title
                        // fades out, making room for the amount entry area.
                        BackgroundView.TranslateTo(0, -55, 250);
                        AccountSelectionPanel.TranslateTo(0, -55, 250);
                        PageTitleLabel.FadeTo(0, 250);
                    }
                    else
                    {
                        AmountPanel.TranslationX = 0;
                        AmountPanel.TranslationY = 0;
                        AmountEntryPanel.TranslationX = 0;
                        AmountEntryPanel.TranslationY = 0;
                        BackgroundView.TranslationX = 0;
                        BackgroundView.TranslationY = -55;
                        AccountSelectionPanel.TranslationX = 0;
                        AccountSelectionPanel.TranslationY = -55;
                        PageTitleLabel.Opacity = 0;
                    }
                }

                // Runs after either approved branch, but not when the choice is declined or the
                // sell-all amount is rejected.
                UpdateBackNavigationBar();
                UpdateFromAccountDisplay();
            }
        }
    }
}
