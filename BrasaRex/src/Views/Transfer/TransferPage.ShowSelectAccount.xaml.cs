/*
 * Handles the user's choice of a source account and moves the transfer page to its next step. A
 * callback first decides whether the choice is accepted. Then the fixed-destination and
 * fixed-amount flags pick the next step: straight to the preview, to amount entry, or to choosing
 * a destination account. Each branch updates the shared page state (FromAccount, Amount,
 * SavedAmount, _currentState) and repositions panels. The repositioning is either animated over
 * 250 ms or applied immediately, and both paths end at the same positions.
 */
using BrasaRex.Components;
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModel;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace BrasaRex.Views.Transfer

{
    public partial class TransferPage : ContentPage
    {

        /// <summary>
        /// Runs after a source account is picked. The page's flow depends on _currentState,
        /// _lastState and the FixedToAccount, FixedAmount and isNewConfirm flags having been set
        /// beforehand.
        /// </summary>
        private async Task ShowSelectAccount(object account)
        {
            // The account is stored before the callback runs, so it stays as FromAccount even if
            // the callback rejects it and the method returns early.
            FromAccount = account;
            FromAccountCurrencyLabel.Text = "";
            // The callback returns false to veto the selection; when it does, nothing else on the
            // page changes.
            bool result = await (_callback?.OnFromAccountSelected(this, account));
            if (!result) { return; }
            // With a fixed destination there is no destination step, so the page goes straight to
            // amount entry or, when the amount is also fixed, to the preview.
            if (FixedToAccount)
            {
                if (FixedAmount)
                {
                    // In the new-confirm case the amount-submitted callback is skipped and the
                    // page goes directly to the preview, refreshing everything through
                    // UpdateDisplay.
                    if (isNewConfirm)
                    {
                        // SavedAmount keeps the amount as entered, before it is reformatted for
                        // display below.
                        SavedAmount = Amount;
                        try
                        {
                            // Reformats the amount with the currency's number of decimals, for
                            // example "1234.5" with MaximumFractionDigits 2 becomes "1,234.50"
                            // (the grouping and decimal marks follow the current culture). If
                            // Convert.ToDecimal throws, the exception is caught and Amount keeps
                            // its unformatted text.
                            Amount = String.Format("{0:N" + this.MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                          OnPropertyChanged("Amount");
                        }
                        catch (Exception e)
                        {
                        }
                        // The state is set before any display updates because those updates read
                        // _currentState to decide what to show.
                        _currentState = TransferPageState.Preview;
                        // With MaximumFractionDigits 0 the number pad shows no decimal-point
                        // button.
                        NumPad.HasDotButton = MaximumFractionDigits > 0;
                        Pointer.IsVisible = false;
                        AmountEntryPanel.TranslationY = 0;

                        NumPad.TranslationX = 0;
                        AmountSelectionView.TranslationX = 0;
                        AmountSelectionLabel.TranslationX = 0;
                        PreviewPanel.TranslationX = 0;
                        PreviewPanel.IsVisible = true;
                        if (FromAccountSelectionView != null)
                            FromAccountSelectionView.IsVisible = false;

                        // TranslateTo and FadeTo are not awaited, so all these animations run at
                        // the same time. The else branch sets the same end values directly.
                        if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                        {
                            BackgroundView.TranslateTo(0, -55, 250);
                            AccountSelectionPanel.TranslateTo(0, -55, 250);
                            PageTitleLabel.FadeTo(0, 250);
                        }

                        else
                        {
                            BackgroundView.TranslationX = 0;
                            BackgroundView.TranslationY = -55;
                            AccountSelectionPanel.TranslationX = 0;
                            AccountSelectionPanel.TranslationY = -55;
                            PageTitleLabel.Opacity = 0;
                        }



                        // In this path the amount panel stays at its resting position, unlike the
                        // regular preview path below, which centres it in the preview area.
                        AmountPanel.TranslationY = 0;

                        UpdateDisplay();

                        if (ToAccountSelectionView != null)
                        {
                            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                            {
                                // Fades the destination view from opacity 1 to 0 in 16 ms steps
                                // over 250 ms, and only hides it once the fade has finished.
                                ToAccountSelectionView.Animate("fade", d => ToAccountSelectionView.Opacity = d,
                                    1, 0, 16, 250, null, (arg1, arg2) => ToAccountSelectionView.IsVisible = false);
                            }
                            else
                            {
                                ToAccountSelectionView.Opacity = 0;
                                ToAccountSelectionView.IsVisible = false;
                            }
                        }

                        return;
                    }
                    // The amount is fixed, so it is submitted right away on the user's behalf. A
                    // false result leaves the page in its current state.
                    result = await (_callback?.OnAmountSubmitted(this, Amount));
                    if (!result) { return; }
                    SavedAmount = Amount;
                    try
                    {
                        Amount = String.Format("{0:N" + this.MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                        OnPropertyChanged("Amount");
                    }
                    catch (Exception e)
                    {
                    }
                    _currentState = TransferPageState.Preview;


                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateBackNavigationBar();
                    UpdateNextButton();
                    NumPad.HasDotButton = MaximumFractionDigits > 0;
                    Pointer.IsVisible = false;
                    AmountEntryPanel.TranslationY = 0;
                    
                    NumPad.TranslationX = 0;
                    AmountSelectionView.TranslationX = 0;
                    AmountSelectionLabel.TranslationX = 0;
                    PreviewPanel.TranslationX = 0;
                    PreviewPanel.IsVisible = true;
                    if (FromAccountSelectionView != null)
                        FromAccountSelectionView.IsVisible = false;
                    
                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        BackgroundView.TranslateTo(0, -55, 250);
                        AccountSelectionPanel.TranslateTo(0, -55, 250);
                        PageTitleLabel.FadeTo(0, 250);
                        AmountPanel.TranslationY = 0;
                        // Centres the amount panel vertically in the preview area, raised by 10.
                        // For example, a preview height of 200 and a panel height of 120 give (200
                        // - 120) / 2 - 10 = 30.
                        AmountPanel.TranslateTo(0, (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10, 250);
                    }
                    else
                    {
                        BackgroundView.TranslationX = 0;
                        BackgroundView.TranslationY = -55;
                        AccountSelectionPanel.TranslationX = 0;
                        AccountSelectionPanel.TranslationY = -55;
                        PageTitleLabel.Opacity = 0;
                        AmountPanel.TranslationX = 0;
                        AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10;
                    }

                    if (ToAccountSelectionView != null)
                    {
                        if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                        {
                            ToAccountSelectionView.Animate("fade", d => ToAccountSelectionView.Opacity = d,
                                1, 0, 16, 250, null, (arg1, arg2) => ToAccountSelectionView.IsVisible = false);
                        }
                        else
                        {
                            ToAccountSelectionView.Opacity = 0;
                            ToAccountSelectionView.IsVisible = false;
                        }
                    }

                } else {
                    // The cross-border element is hidden whenever the amount-entry step follows in
                    // a QR cross-border transfer.
                    if  (IsQRXCrossBorder)
                    {
                        STCrossBorder.IsVisible = false;
                    }
                    
                    // If the page came from the wealth variant of amount entry it returns to that
                    // variant; otherwise it uses the standard amount entry.
                    _currentState = this._lastState == TransferPageState.NewWealthEnterAmount ? TransferPageState.NewWealthEnterAmount : TransferPageState.EnterAmount;

                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateBackNavigationBar();
                    UpdateNextButton();
                  
                    // Because _currentState was just derived from _lastState, both halves of this
                    // test are true or false together here.
                    if (_currentState == TransferPageState.NewWealthEnterAmount || _lastState == TransferPageState.NewWealthEnterAmount)
                    {
                        // The as cast gives null when the selected account is not an
                        // AccountEntity, and that null is passed on unchanged.
                        AccountEntity accEntity = FromAccount as AccountEntity;
                        SelectAccImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.MF_selectAcc.png");
                        GetCurrencyAccountLabel(accEntity);
                        GetAssetCompImage();
                        BackgroundView.TranslationY = -40;
                        AccountSelectionPanel.TranslationY = -60;
                        PageTitleLabel.Opacity = 0;
                        PageTitleLabel.IsVisible = false;
                        // The wealth variant swaps the standard amount entry panel for
                        // NewAmountEntryPanel and hides both the recurring option and the amount
                        // panel.
                        AmountEntryPanel.IsVisible = false;
                        NewAmountEntryPanel.IsVisible = true;
                        setDataDateTimeText.Text = TransferResources.transfer_fund_setdate;
                        SetRecurring.IsVisible = false;
                        AmountPanel.IsVisible = false;
                    }
                    
                    NumPad.HasDotButton = MaximumFractionDigits > 0;
                    Pointer.IsVisible = false;
                    // The amount panels start 50 above their resting place so the animation below
                    // can slide them down to 0.
                    AmountPanel.TranslationY = -50;
                    AmountEntryPanel.TranslationY = -50;
                    NumPad.TranslationX = 0;
                    AmountSelectionView.TranslationX = 0;
                    AmountSelectionLabel.TranslationX = 0;
                    PreviewPanel.IsVisible = false;
                    if (FromAccountSelectionView != null)
                        FromAccountSelectionView.IsVisible = false;
                  
                    // The non-animated branch places every element at the same final position the
                    // animations would reach.
                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        AmountPanel.TranslateTo(0, 0, 250);
                        AmountEntryPanel.TranslateTo(0, 0, 250);
                        BackgroundView.TranslateTo(0, -55, 250);
                        AccountSelectionPanel.TranslateTo(0, -55, 250);
                        PageTitleLabel.FadeTo(0, 250);
                        if (ToAccountSelectionView != null)
                            ToAccountSelectionView.Animate("fade", d => ToAccountSelectionView.Opacity = d,
                                1, 0, 16, 250, null, (arg1, arg2) => ToAccountSelectionView.IsVisible = false);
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
                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.Opacity = 0;
                            ToAccountSelectionView.IsVisible = false;
                        }
                    }
                }
            }

            else
            {
                // Without a fixed destination, the next step is choosing the destination account.
                _currentState = TransferPageState.SelectToAccount;
                UpdateBackNavigationBar();
                UpdateFromAccountDisplay();
                // _currentState was just set to SelectToAccount, so only _lastState can make this
                // test true.
                if (_currentState == TransferPageState.NewWealthEnterAmount || _lastState == TransferPageState.NewWealthEnterAmount)
                {
                    GetAssetCompImage();
                }
                // The destination list is prepared before it is moved into place, so it already
                // has content when it slides in.
                PrepareToAccountSelectionView();
                if (FromAccountSelectionView != null)
                    FromAccountSelectionView.TranslationX = 0;
                if (ToAccountSelectionView != null)
                    ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
                // The arrow and destination header start 50 to the left and fully transparent,
                // then slide and fade into place.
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
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    if (FromAccountSelectionView != null)
                        FromAccountSelectionView.TranslateTo(-100, 0, 250);
                    if (ToAccountSelectionView != null)
                        ToAccountSelectionView.TranslateTo(0, 0, 250);
                    ArrowImage.TranslateTo(0, 0, 250);
                    ToAccountImage.TranslateTo(0, 0, 250);
                    ToAccountLabel.TranslateTo(0, 0, 250);
                    ToAccountSmallLabel.TranslateTo(0, 0, 250);
                    ArrowImage.FadeTo(1, 250);
                    ToAccountImage.FadeTo(1, 250);
                    ToAccountLabel.FadeTo(1, 250);
                    ToAccountSmallLabel.FadeTo(1, 250);

                    // Moves the step pointer to a quarter of the screen width, for example 100 on
                    // a screen 400 wide.
                    Pointer.TranslateTo(DeviceInfo.Current.ScreenWidth/4, 0, 250);

                }
                else
                {
                    if (FromAccountSelectionView != null)
                    {
                        FromAccountSelectionView.TranslationX = -100;
                        FromAccountSelectionView.TranslationY = 0;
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
                    // Without animation the pointer and views are placed at the same end positions
                    // directly.
                    Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                    Pointer.TranslationY = 0;
                }
            }
        }
    }
}
