/*
 * Handles the two account picks on the transfer page and moves the page to its next state.
 * OnFromAccountSelected and OnToAccountSelected each store the chosen account and let _callback
 * veto the step. They then use the FixedToAccount and FixedAmount flags to pick the next state:
 * Preview, EnterAmount (or NewWealthEnterAmount), or SelectToAccount. OnToAccountSelected first
 * runs PrinoMex.Current.isCircuitBreaker checks, chosen by the callback's runtime type, and stops
 * before calling the callback when a check fails. Each transition sets _currentState before the
 * Update* helpers read it. Panels are then repositioned with 250 ms animations that are started
 * but not awaited, or, when the animation service reports animations as disabled, the same end
 * positions are assigned directly.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.SAL;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferPage : ContentPage
    {
        /// <summary>
        /// Runs after the source account is picked. The account is stored before the callback is
        /// asked, so FromAccount holds the new value even if the callback returns false. After that
        /// there are three paths: a fixed destination with a fixed amount goes to Preview, a fixed
        /// destination alone goes to amount entry, and otherwise the page moves on to destination
        /// selection.
        /// </summary>
        public async Task OnFromAccountSelected(object account)
        {
            FromAccount = account;
            // Clears the currency label before the callback runs, so the previous account's
            // currency is not shown while the callback is awaited.
            FromAccountCurrencyLabel.Text = "";

            // A false result from the callback leaves the page in its current state with no layout
            // changes.
            if (!await _callback.OnFromAccountSelected(this, account))
                return;

            // FixedToAccount means the destination is already known, so the destination-selection
            // step is skipped.
            if (FixedToAccount)
            {
                if (FixedAmount)
                {
                    // The isNewConfirm path goes to Preview without calling OnAmountSubmitted or
                    // the four Update* helpers. It refreshes through UpdateDisplay instead and
                    // leaves AmountPanel at offset 0 rather than centring it.
                    if (isNewConfirm)
                    {
                        // SavedAmount keeps the raw text before formatting, so the unformatted
                        // value stays available after Amount is rewritten for display.
                        SavedAmount = Amount;
                        try
                        {
                            // Builds a numeric format string from MaximumFractionDigits. With 2
                            // digits and Amount "1234.5" the format is {0:N2}, which gives
                            // "1,234.50" under a culture that uses comma grouping. Both parsing
                            // and formatting use the current culture. If the conversion throws,
                            // Amount keeps its raw text and no property-change notification is
                            // raised.
                            Amount = string.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                            OnPropertyChanged("Amount");
                        }
                        catch (Exception)
                        {
                        }
                        // The state is set before UpdateDisplay runs, so the display reflects
                        // Preview.
                        _currentState = TransferPageState.Preview;

                        // The decimal-point key is shown only when the amount may have fractional
                        // digits; with MaximumFractionDigits 0 it is hidden.
                        NumPad.HasDotButton = MaximumFractionDigits > 0;
                        Pointer.IsVisible = false;
                        AmountEntryPanel.TranslationY = 0;
                        NumPad.TranslationX = 0;
                        AmountSelectionView.TranslationX = 0;
                        AmountSelectionLabel.TranslationX = 0;
                        PreviewPanel.TranslationX = 0;
                        PreviewPanel.IsVisible = true;

                        // FromAccountSelectionView is optional, so every use of it is
                        // null-checked.
                        if (FromAccountSelectionView != null)
                            FromAccountSelectionView.IsVisible = false;

                        // When animations are enabled, TranslateTo and FadeTo are started but not
                        // awaited, so the method continues while they run. The else branch assigns
                        // the same end positions at once.
                        if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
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
                        // Set after either branch, so in this path AmountPanel stays at its
                        // resting offset and is not centred in the preview area.
                        AmountPanel.TranslationY = 0;
                        UpdateDisplay();
                    }
                    else
                    {
                        // The fixed amount is submitted to the callback first; a false result
                        // stops the transition before any state or layout changes.
                        if (!await _callback.OnAmountSubmitted(this, Amount))
                            return;

                        SavedAmount = Amount;
                        try
                        {
                            Amount = string.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                            OnPropertyChanged("Amount");
                        }
                        catch (Exception)
                        {
                        }
                        _currentState = TransferPageState.Preview;

                        // These helpers run after _currentState becomes Preview, because they
                        // build the header, back bar and next button for the current state.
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

                        if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                        {
                            BackgroundView.TranslateTo(0, -55, 250);
                            AccountSelectionPanel.TranslateTo(0, -55, 250);
                            PageTitleLabel.FadeTo(0, 250);

                            AmountPanel.TranslationY = 0;
                            // Centres AmountPanel vertically within AmountPreviewPanel and lifts
                            // it 10 units. For example, heights of 200 and 100 give (200 - 100) /
                            // 2 - 10 = 40. It is reset to 0 first, so the animation always starts
                            // from the top.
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
                            // Same centred offset as the animated branch, applied at once. It
                            // depends on both panels already having been laid out, because Height
                            // is read here.
                            AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10;
                        }
                    }

                    // Both Preview paths hide the destination picker. The custom "fade" animation
                    // runs opacity from 1 to 0 in 16 ms steps over 250 ms, and sets IsVisible to
                    // false only in its finished callback, so the view stays in the layout until
                    // the fade ends.
                    if (ToAccountSelectionView != null)
                    {
                        if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                            ToAccountSelectionView.Animate("fade",
                                                 d => { ToAccountSelectionView.Opacity = d; },
                                                   1, 0, 16, 250, null,
                                                     (arg1, arg2) =>
                                                     {
                                                         ToAccountSelectionView.IsVisible = false;
                                                     }
                                            );
                        else
                        {
                            ToAccountSelectionView.Opacity = 0;
                            ToAccountSelectionView.IsVisible = false;
                        }
                    }
                }
                else
                {
                    // The cross-border element is hidden before amount entry when IsQRXCrossBorder
                    // is set.
                    if (IsQRXCrossBorder)
                    {
                        STCrossBorder.IsVisible = false;
                    }

                    // Need to select amount
                    _currentState = _lastState == TransferPageState.NewWealthEnterAmount ? TransferPageState.NewWealthEnterAmount : TransferPageState.EnterAmount;

                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateBackNavigationBar();
                    UpdateNextButton();

                    // _currentState was just copied from _lastState when that was
                    // NewWealthEnterAmount, so this condition is true exactly when _lastState is
                    // NewWealthEnterAmount.
                    if (_currentState == TransferPageState.NewWealthEnterAmount || _lastState == TransferPageState.NewWealthEnterAmount)
                    {
                        // An "as" cast yields null when FromAccount is not an AccountEntity, and
                        // that value is passed on to GetCurrencyAccountLabel unchanged.
                        var from = this.FromAccount as DTO.AccountEntity;
                        SelectAccImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.MF_selectAcc.png");
                        GetCurrencyAccountLabel(from);
                        GetAssetCompImage();
                        BackgroundView.TranslationY = -40;
                        AccountSelectionPanel.TranslationY = -60;
                        PageTitleLabel.Opacity = 0;
                        PageTitleLabel.IsVisible = false;
                        // Swaps the standard amount entry panel for NewAmountEntryPanel and hides
                        // the recurring option and AmountPanel in this mode. These visibility
                        // changes are not undone in this method.
                        AmountEntryPanel.IsVisible = false;
                        NewAmountEntryPanel.IsVisible = true;
                        setDataDateTimeText.Text = BrasaRex.Resources.TransferResources.transfer_fund_setdate;
                        SetRecurring.IsVisible = false;
                        AmountPanel.IsVisible = false;
                    }
                    NumPad.HasDotButton = MaximumFractionDigits > 0;
                    Pointer.IsVisible = false;
                    // AmountPanel and AmountEntryPanel start 50 units above their resting place
                    // and move down to 0. Both branches below end at 0, with or without animation.
                    AmountPanel.TranslationY = -50;
                    AmountEntryPanel.TranslationY = -50;
                    NumPad.TranslationX = 0;
                    AmountSelectionView.TranslationX = 0;
                    AmountSelectionLabel.TranslationX = 0;
                    PreviewPanel.IsVisible = false;

                    if (FromAccountSelectionView != null)
                        FromAccountSelectionView.IsVisible = false;

                    // The background and account panel rise by 55 while the title fades out. The
                    // destination picker fades the same way as in the Preview path.
                    if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                    {
                        AmountPanel.TranslateTo(0, 0, 250);
                        AmountEntryPanel.TranslateTo(0, 0, 250);
                        BackgroundView.TranslateTo(0, -55, 250);
                        AccountSelectionPanel.TranslateTo(0, -55, 250);
                        PageTitleLabel.FadeTo(0, 250);

                        if (ToAccountSelectionView != null)
                            ToAccountSelectionView.Animate("fade",
                                                 d => { ToAccountSelectionView.Opacity = d; },
                                                   1, 0, 16, 250, null,
                                                     (arg1, arg2) =>
                                                     {
                                                         ToAccountSelectionView.IsVisible = false;
                                                     }
                                            );
                    }
                    else
                    {
                        // Non-animated end state. It matches the animated targets, including
                        // hiding the destination picker directly.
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
                // Need to select to account
                _currentState = TransferPageState.SelectToAccount;

                // _currentState is SelectToAccount when this runs, so the back bar is built for
                // destination selection.
                UpdateBackNavigationBar();

                UpdateFromAccountDisplay();
                // _currentState was just set to SelectToAccount, so only _lastState can make this
                // true.
                if (_currentState == TransferPageState.NewWealthEnterAmount || _lastState == TransferPageState.NewWealthEnterAmount)
                {
                    GetAssetCompImage();
                }


                // Prepares the destination list before it is slid into view below.
                PrepareToAccountSelectionView();

                if (FromAccountSelectionView != null)
                    FromAccountSelectionView.TranslationX = 0;

                // Parks the destination picker one screen width to the right, so it can slide in
                // to 0.
                if (ToAccountSelectionView != null)
                    ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;

                // The arrow and the destination image and labels start 50 units to the left,
                // visible but fully transparent. They then move to 0 and fade to opacity 1, or are
                // set there directly when animations are off.
                ArrowImage.TranslationX =
                    ToAccountImage.TranslationX =
                    ToAccountLabel.TranslationX =
                    ToAccountSmallLabel.TranslationX = -50;
                ArrowImage.IsVisible =
                    ToAccountImage.IsVisible =
                    ToAccountLabel.IsVisible =
                    ToAccountSmallLabel.IsVisible = true;
                ArrowImage.Opacity =
                    ToAccountImage.Opacity =
                    ToAccountLabel.Opacity =
                    ToAccountSmallLabel.Opacity = 0;

                if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                {
                    // The source picker moves 100 units left while the destination picker slides
                    // in from the right edge.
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

                    // Moves the pointer to a quarter of the screen width, for example 100 on a
                    // 400-wide screen, to mark the destination step.
                    Pointer.TranslateTo(DeviceInfo.Current.ScreenWidth / 4, 0, 250);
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

                    Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                    Pointer.TranslationY = 0;
                }
            }
        }

        /// <summary>
        /// Runs after the destination account or biller is picked. It runs availability checks
        /// first, then asks the callback, then either submits the fixed amount and goes to Preview
        /// or goes to amount entry. Unlike OnFromAccountSelected, it does not call
        /// UpdateFromAccountDisplay.
        /// </summary>
        public async Task OnToAccountSelected(object account)
        {
            ToAccount = account;

            // Defaults to true, so a callback type that matches none of the checks below is not
            // blocked.
            Boolean isCallTransfer = true;
            // The "as" cast yields null for other callback types, which skips this block entirely.
            NewTransferPageCallback newTransferPageCallback = _callback as NewTransferPageCallback;
            if (newTransferPageCallback != null)
            {
                if (account as DTO.AccountEntity != null)
                {
                    // When IsOtherAccount and IsPromptPay are both set, the PromptPay check runs
                    // second and its result replaces the earlier one.
                    if (newTransferPageCallback.IsOtherAccount)
                    {
                        isCallTransfer = PrinoMex.Current.isCircuitBreaker((account as DTO.AccountEntity).BankCode, this as Page, true, "MENU");
                    }
                    if (newTransferPageCallback.IsPromptPay)
                    {
                        isCallTransfer = PrinoMex.Current.isCircuitBreaker("3", this as Page, true, "MENU");
                    }
                }
                // Because && binds tighter than ||, this equals !isCallTransfer && (IsOtherAccount
                // || IsPromptPay). Returning here leaves FixedToAccount unchanged, unlike the exit
                // further down.
                if (!isCallTransfer && newTransferPageCallback.IsOtherAccount || !isCallTransfer && newTransferPageCallback.IsPromptPay)
                {
                    return;
                }

            }
            // These type checks are independent and run in order, so if more than one applies, the
            // last matching check decides isCallTransfer.
            if (_callback is OtherAccountTransferPageCallback)
            {
                if (account as DTO.AccountEntity != null)
                {
                    // Uses the chosen account's BankCode with the "ORFT" argument. A destination
                    // that is not an AccountEntity leaves the earlier value in place.
                    isCallTransfer = PrinoMex.Current.isCircuitBreaker((account as DTO.AccountEntity).BankCode, this as Page, true, "ORFT");
                }
            }
            if (_callback is TransferPromptPay)
            {
                isCallTransfer = PrinoMex.Current.isCircuitBreaker("3", this as Page, true, "MENU");
            }
            if (_callback is OwnAccountTransferPageCallback)
            {
                isCallTransfer = PrinoMex.Current.isCircuitBreaker("1", this as Page, true, "MENU");
            }
            // A biller can arrive as either CustFavBillerEntity or BillerEntity. Each type passes
            // its own identifier with "BILLPAY", and an object of neither type is not checked
            // here.
            if (_callback is BillPaymentTransferPageCallback)
            {
                if (account as DTO.CustFavBillerEntity != null)
                {
                    isCallTransfer = PrinoMex.Current.isCircuitBreaker((account as DTO.CustFavBillerEntity).BRABEDEXBillerId.ToString(), this as Page, true, "BILLPAY");
                }
                if (account as DTO.BillerEntity != null)
                {
                    // GetValueOrDefault falls back to BillerCode when BillerID has no value.
                    isCallTransfer = PrinoMex.Current.isCircuitBreaker(((account as DTO.BillerEntity).BillerID).GetValueOrDefault((account as DTO.BillerEntity).BillerCode), this as Page, true, "BILLPAY");
                }
            }
            // A failed check clears FixedToAccount and returns before the callback is consulted.
            // The ToAccount assignment above is kept.
            if (!isCallTransfer)
            {
                FixedToAccount = false;
                return;
            }

            if (!await _callback.OnToAccountSelected(this, account))
                return;

            if (FixedAmount)
            {
                // With a fixed amount, the amount is submitted right after the destination is
                // accepted. A false result leaves the page in its current state.
                if (!await _callback.OnAmountSubmitted(this, Amount))
                    return;
                SavedAmount = Amount;
                try
                {
                    // Same culture-dependent formatting as in OnFromAccountSelected. For example,
                    // with 0 fraction digits "1500" becomes "1,500". On failure the raw text stays
                    // in Amount.
                    Amount = string.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                    OnPropertyChanged("Amount");
                }
                catch (Exception)
                {
                }
                _currentState = TransferPageState.Preview;

                // The Update* helpers read the new Preview state. The source display is not
                // refreshed here.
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

                if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                {
                    BackgroundView.TranslateTo(0, -55, 250);
                    AccountSelectionPanel.TranslateTo(0, -55, 250);
                    PageTitleLabel.FadeTo(0, 250);

                    AmountPanel.TranslationY = 0;
                    // Same centring formula as in the source-account path. For example, heights of
                    // 180 and 120 give 20.
                    AmountPanel.TranslateTo(0, (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10, 250);

                    if (ToAccountSelectionView != null)
                        ToAccountSelectionView.Animate("fade",
                                             d => { ToAccountSelectionView.Opacity = d; },
                                               1, 0, 16, 250, null,
                                                 (arg1, arg2) =>
                                                 {
                                                     ToAccountSelectionView.IsVisible = false;
                                                 }
                                        );
                }
                else
                {
                    // Non-animated version of the Preview layout, applying the same end positions
                    // directly.
                    BackgroundView.TranslationX = 0;
                    BackgroundView.TranslationY = -55;
                    AccountSelectionPanel.TranslationX = 0;
                    AccountSelectionPanel.TranslationY = -55;
                    PageTitleLabel.Opacity = 0;

                    AmountPanel.TranslationX = 0;
                    AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10;

                    if (ToAccountSelectionView != null)
                    {
                        ToAccountSelectionView.Opacity = 0;
                        ToAccountSelectionView.IsVisible = false;
                    }
                }
            }
            else
            {
                // Without a fixed amount the page always goes to EnterAmount here.
                // NewWealthEnterAmount is reached only through OnFromAccountSelected.
                _currentState = TransferPageState.EnterAmount;

                UpdateToAccountDisplay();
                UpdateBackNavigationBar();
                UpdateNextButton();

                NumPad.HasDotButton = MaximumFractionDigits > 0;
                Pointer.IsVisible = false;
                // Panels start 50 units up and settle at 0, as in the source-account amount-entry
                // path.
                AmountPanel.TranslationY = -50;
                AmountEntryPanel.TranslationY = -50;
                NumPad.TranslationX = 0;
                AmountSelectionView.TranslationX = 0;
                AmountSelectionLabel.TranslationX = 0;
                PreviewPanel.IsVisible = false;

                if (FromAccountSelectionView != null)
                    FromAccountSelectionView.IsVisible = false;

                // Starts the slide-down, the 55-unit lift of the background and account panel, the
                // title fade and the destination-picker fade without awaiting them.
                if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                {
                    AmountPanel.TranslateTo(0, 0, 250);
                    AmountEntryPanel.TranslateTo(0, 0, 250);
                    BackgroundView.TranslateTo(0, -55, 250);
                    AccountSelectionPanel.TranslateTo(0, -55, 250);
                    PageTitleLabel.FadeTo(0, 250);

                    if (ToAccountSelectionView != null)
                        ToAccountSelectionView.Animate("fade",
                                             d => { ToAccountSelectionView.Opacity = d; },
                                               1, 0, 16, 250, null,
                                                 (arg1, arg2) =>
                                                 {
                                                     ToAccountSelectionView.IsVisible = false;
                                                 }
                                        );
                }
                else
                {
                    // Non-animated end state, matching the animated targets and hiding the
                    // destination picker at once.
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
    }
}
